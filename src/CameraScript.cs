/*
 * Keeps the camera trailing the object tagged "player", offset.x to the side it is heading toward
 * and offset.y above it, eased in each frame with a lerp. Start makes offset.x positive so that
 * only faceLeft chooses the side. FindPlayer snaps the camera into place at once and seeds lastX,
 * which Update compares with the rounded x to switch facing.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{

	public float damping = 1.5f;
	public Vector2 offset = new Vector2(2f, 1f);
	public bool faceLeft;

	private Transform player;
	private int lastX;
	public float distanceDisable;

	void Start()
	{
		offset = new Vector2 (Mathf.Abs (offset.x), offset.y);
		FindPlayer (faceLeft);
	}

	public void FindPlayer(bool playerFaceLeft)
	{
		player = GameObject.FindGameObjectWithTag("player").transform;
		lastX = Mathf.RoundToInt(player.position.x);
		if (playerFaceLeft) {
			transform.position = new Vector3 (player.position.x - offset.x, player.position.y + offset.y, transform.position.z);
		} else {
			transform.position = new Vector3 (player.position.x + offset.x, player.position.y + offset.y, transform.position.z);
		}
		
	}

	void Update()
	{
		if (player) {
			// Below y -4.7 the camera stops following and holds its place.
			if (player.transform.position.y > -4.7f) {
				int currentX = Mathf.RoundToInt(player.position.x);
				// Facing changes only when the rounded x changes; 3.4 to 3.6 rounds from 3 to 4
				// and sets faceLeft false, while standing still keeps the last facing.
				if (currentX > lastX) faceLeft = false; else if (currentX < lastX) faceLeft = true;
				lastX = Mathf.RoundToInt(player.position.x);
				
				Vector3 target;
				if (faceLeft) {
					target = new Vector3(player.position.x - offset.x, player.position.y + offset.y, transform.position.z);
				} else {
					target = new Vector3(player.position.x + offset.x, player.position.y + offset.y, transform.position.z);
				}
				
				transform.position = Vector3.Lerp(transform.position, target, damping * Time.deltaTime);
			}
		}
	}
}

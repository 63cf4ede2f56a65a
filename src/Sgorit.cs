/*
 * MonoBehaviours for a 2D side-scroller. Controller turns on-screen button presses and keys into
 * velocity, jumps and animator flags on the character wrapper. Character handles tomahawk throws
 * from taps, camera zoom, ground contact, checkpoints, deaths and lives stored in PlayerPrefs. The
 * two share statics: Character sets isGrounded, which Controller.Jump reads, and Character's
 * triggers set Controller.TriggerEditObject, which AnimateState reads. OpenMenus clears the
 * FirstStart save flag, so the next Character.Start begins at StartPoint with three lives instead
 * of at a saved checkpoint.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

public class OpenMenus : MonoBehaviour {
	public GameObject Maps;
	void Start () {
		Character.firstStart = 0;
		PlayerPrefs.SetInt ("FirstStart", 0);
	}
	public void OpenMaps(){
		// Trigger names must match the Animator's parameters exactly, case included.
		Maps.GetComponent<Animator> ().SetTrigger ("in");
	}
	public void CloseMap(){
		Maps.GetComponent<Animator> ().SetTrigger ("Out");
	}
}

public class CutRope : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "tamahavk") {
			Destroy (gameObject);
		}
	}

}
	
public class GromRandom: MonoBehaviour
{
	public float min;
	public float max;
	public float range;

	void Update()
	{
		// Counts down in seconds; each time it reaches zero it fires "grom" and draws a new wait
		// in [min, max], so min 3 and max 8 gives gaps of 3 to 8 seconds, and the starting range
		// sets the first delay.
		range -= Time.deltaTime;
		if (range <= 0) {
			GetComponent<Animator> ().SetTrigger("grom");
			range = Random.Range (min, max);
		} 
	}
} 

public class Monetize : MonoBehaviour {


	void Start () {

	}

	void Update () {

	
	}
		 
}

public class MonsterGulya : MonoBehaviour
    {
	public float speed;
	public GameObject hitpoint;
	private AudioSource AudioObject;
	private Animator CameraAnimator;
	void Start()
	{
		CameraAnimator = GameObject.Find ("Main Camera").GetComponent<Animator> ();
		AudioObject = GetComponent<AudioSource> ();
	}

	void Update()
	{
		// Casts 50 units toward negative x from hitpoint; a first hit tagged "player" shakes the
		// camera, turns on the sound, sets speed to -10 and schedules removal after 10 seconds.
		RaycastHit2D rayhit = Physics2D.Raycast (hitpoint.transform.position, new Vector2 (-1,0), 50);
		if (rayhit.collider != null && rayhit.collider.gameObject.tag == "player") {
			CameraAnimator.SetTrigger ("bit");
			AudioObject.enabled = true;
			speed = -10;
			StartCoroutine (Destroy());
		}
		// Velocity is reassigned every frame with y fixed at 0, so the monster moves only
		// horizontally at speed.
		GetComponent<Rigidbody2D> ().velocity = new Vector2 (speed, 0);
	}

	IEnumerator Destroy ()
	{
		yield return new WaitForSeconds (10f);
		Destroy (gameObject);
	}

    }

public class PausePlay : MonoBehaviour
{
	public GameObject Window;
	bool pause = false;
	/// <summary>
	/// Toggles: the first call freezes time and shows Window, the next hides it and restores normal
	/// time.
	/// </summary>
	public void PausePlayF(){
		if(!pause){
			Time.timeScale = 0;
			Window.SetActive (true);
			pause = true;
		}
		else{
			Window.SetActive (false);
			Time.timeScale = 1;
			pause = false;
		}
	}

    public void backToMenu()
    {
        // timeScale is global and survives scene loads, so it is reset first or the menu would
        // stay frozen if left while paused.
        Time.timeScale = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
    }
}



    public class Character : MonoBehaviour
    {
	/// <summary>
	/// Static, so the count survives the reload done by DeadReturn; Start still overwrites it from
	/// PlayerPrefs or with 3.
	/// </summary>
	public static int lifes = 3;
	public int CameraZoom = 160;
	public string SceneName;
	public GameObject solid1;
	public GameObject solid2;
	public GameObject PlayerRegDoll;
	public GameObject DeadInfoemation;
	public GameObject infinity;
	public GameObject Point;
	public static bool isGrounded = false;
	public Rigidbody2D tamahawk;
	private GameObject CameraObject;
	private GameObject StartPoint;
	private GameObject lifeWrapper;
	private GameObject Player;
	private GameObject DeadWindow;
	private Animator CharacterAnimator;
	private Camera CameraComponent;
	private Rigidbody2D PlayerPhysics;
	private GameObject ControlPanel;
	public GameObject[] lifesImg;
	public static int firstStart;
	public static int pro;

	void Start()
	{
		StartPoint = GameObject.Find ("StartPoint");
		CameraObject = GameObject.Find ("Main Camera");
		Player = GameObject.Find ("Character");
		lifeWrapper = GameObject.Find ("Lifes");
		DeadWindow = GameObject.Find ("DeadWindowBG");
		CharacterAnimator = Player.GetComponent<Animator> ();
		CameraComponent = CameraObject.GetComponent<Camera> ();
		PlayerPhysics = GetComponent<Rigidbody2D> ();
		ControlPanel = GameObject.Find ("ControlPanel");
		// FirstStart is 1 once a DeadPoint trigger has been entered; then the character starts at
		// the saved point (z 5) with the saved lives.
		firstStart = PlayerPrefs.GetInt ("FirstStart");

        pro = PlayerPrefs.GetInt("pro");

		// Pro hides the life icons, shows the infinity sign and, in OnTriggerEnter2D, lets every
		// death respawn.
		if (pro > 0) {
			lifeWrapper.SetActive (false);
			infinity.SetActive (true);
		}
		else {
			lifeWrapper.SetActive (true);
			infinity.SetActive (false);
		}

		if (firstStart == 1) {
			transform.position = new Vector3 (PlayerPrefs.GetFloat ("PointPositionX"), PlayerPrefs.GetFloat ("PointPositionY"), 5);
			lifes = PlayerPrefs.GetInt ("lifes");
		} else {
			transform.position = StartPoint.transform.position;
			lifes = 3;
		}
		// Activates one icon per remaining life, so lifesImg needs at least that many entries;
		// zero or fewer lives activate none.
		for (int i = 0; i < lifes; i++) {
			lifesImg [i].SetActive (true);
		}
	}
	public void OnApplicationQuit(){
		PlayerPrefs.SetInt ("lifes", lifes);
	}	

	// A touch begins in one frame only, so it is read once a frame; a paused game ignores it.
	void LateUpdate () {
		if (Time.timeScale > 0 && Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began) {
			Vector3 positions = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			StartCoroutine (TomahawkPush(positions));			
		}
	}

	IEnumerator TomahawkPush(Vector3 positions)
	{
		// Taps more than one unit below the character throw nothing: character y 2 and tap y 0.5
		// give -1.5.
		if (positions.y - transform.position.y <= -1) {
			yield break;
		}

		CharacterAnimator.SetTrigger ("tamahawk");

		// The sign of the x scale flips the sprite toward the tap; a tap at exactly the
		// character's x faces left.
		if (positions.x - transform.position.x > 0) {
			Player.transform.localScale = new Vector3 (0.2472f, 0.2472f, 1);
		} else {
			Player.transform.localScale = new Vector3 (-0.2472f, 0.2472f, 1);
		}

		// The wait lets the throw animation play; the clone then launches from where the character
		// is at that moment, with 1.2 times the offset to the tap, so a tap 5 right and 2 up gives
		// velocity (6, 2.4).
		yield return new WaitForSeconds(0.6f);

		Rigidbody2D tomahawkClone = Instantiate (tamahawk, transform.position, Quaternion.identity);
		tomahawkClone.velocity = (positions - transform.position) * 1.2f;
			
		yield break;

	}

	void Update () {

		// Past x = CameraZoom the view widens at 4 units per second up to 7.7; elsewhere it
		// narrows to 5.4, and the else branches clamp at those limits.
		if (transform.position.x > CameraZoom) {
			if (CameraComponent.orthographicSize < 7.7f) {
				CameraComponent.orthographicSize += Time.deltaTime * 4;	
			} else {CameraComponent.orthographicSize = 7.7f;}
		} else if(CameraComponent.orthographicSize > 5.4f) {
			CameraComponent.orthographicSize -= Time.deltaTime * 4;
		} else {CameraComponent.orthographicSize =  5.4f;}
		
		GetComponent<Rigidbody2D> ().isKinematic = false;
		// Parallax: the two backgrounds move at 0.1 and 0.05 of the character's x, so they drift
		// slower than it.
		solid1.transform.position = new Vector3 (transform.position.x * 0.1f, -1, 95);
		solid2.transform.position = new Vector3 (transform.position.x * 0.05f - 3, 5, 90);
	}


	public void OnTriggerStay2D(Collider2D collision)
	{
		switch (collision.tag) {
		// While inside an editObject trigger the flag and editIdle stay set; OnTriggerExit2D
		// clears both when any trigger is left.
		case "editObject":
			Controller.TriggerEditObject = true;
			Player.gameObject.GetComponent<Animator> ().SetBool ("editIdle", true);
			break;
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		// One flag for all layer-8 contacts, so leaving any layer-8 collider clears it.
		if (collision.gameObject.layer == 8 && !isGrounded) {
			isGrounded = true;
		}
	}

	void OnCollisionExit2D(Collision2D collision)
	{
		if (collision.gameObject.layer == 8 && isGrounded) {
			isGrounded = false;
		}
	}

	public void OnTriggerEnter2D(Collider2D collision)
	{
		switch (collision.tag) {
		// Saves the checkpoint and FirstStart 1 so the next Character.Start resumes there.
		case "DeadPoint":
			Point = collision.gameObject;
			PlayerPrefs.SetInt ("FirstStart", 1);
			PlayerPrefs.SetFloat ("PointPositionX", Point.transform.position.x);
			PlayerPrefs.SetFloat ("PointPositionY", Point.transform.position.y);
			break;
		case "dead-object":
			// Death swaps in the ragdoll and turns off collider and gravity; with lives left (or
			// pro) one life is spent and the scene reloads, so lifes 1 becomes 0 and reloads, and
			// a later death at 0 shows DeadInfoemation.
			PlayerRegDoll.SetActive (true);
			Player.SetActive (false);
			GetComponent<CapsuleCollider2D> ().enabled = false;
			GetComponent<Rigidbody2D> ().gravityScale = 0;
			if (lifes > 0 || Character.pro > 0) {
				lifes = lifes - 1;
				StartCoroutine (DeadReturn ());
			} else {
				DeadInfoemation.SetActive (true);
			}
			// Saved so that Start restores this count after the reload.
			PlayerPrefs.SetInt ("lifes", lifes);
			break;
		case "water":
			// Hides the controls and lowers gravity to 0.3 so the character sinks slowly.
			ControlPanel.SetActive (false);
			PlayerPhysics.gravityScale = 0.3f;
			CharacterAnimator.SetTrigger ("sink");
			break;
		}
	}

	public void OnTriggerExit2D(Collider2D collision)
	{
		Controller.TriggerEditObject = false;
		Player.gameObject.GetComponent<Animator> ().SetBool ("editIdle", false);
	}

	IEnumerator DeadReturn()
	{
		// Two seconds for the ragdoll, then the death overlay, then a second later the reload of
		// SceneName.
		yield return new WaitForSeconds (2f);
		DeadWindow.GetComponent<Animator> ().SetTrigger ("dead");
		yield return new WaitForSeconds (1f);
		UnityEngine.SceneManagement.SceneManager.LoadScene(SceneName);
	}
}


/// <summary>
/// Sits on an on-screen button: left or right selects its direction, and processed is true while
/// the pointer is held down.
/// </summary>
public class Controller: MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public float speed = 1; 
	public bool right;
	public bool left;
	public bool jumping;
	private float timerJump;
	private int typeAnimation;
	public GameObject Spikes;
	private GameObject PlayerWrap;
	private GameObject Player;
	private GameObject whiteblock;
	public static bool TriggerEditObject = false;
	private GameObject SpikesClone;

	public bool processed;

	void Start()
	{
		whiteblock = GameObject.Find ("CharacterWrapperNew/Character/whiteblock");
		PlayerWrap = GameObject.Find ("CharacterWrapperNew");
		Player = GameObject.Find ("CharacterWrapperNew/Character");
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		processed = true;
		if (left) {
			Player.transform.localScale = new Vector3 (-0.2472f, 0.2472f, 1);
		} else {
			Player.transform.localScale = new Vector3 (0.2472f, 0.2472f, 1);
		}
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		processed = false;
		Player.gameObject.GetComponent<Animator> ().SetBool ("right", false);
		Player.gameObject.GetComponent<Animator> ().SetBool ("editStage1", false);
	}

	void FixedUpdate()
	{
		// While held, only horizontal velocity is set, keeping vertical velocity from physics;
		// whiteblock gets a different rotation when moving left.
		if (right && processed && !left || Input.GetKeyDown("right") ) {
			PlayerWrap.GetComponent<Rigidbody2D>().velocity = new Vector2 (1 * speed, PlayerWrap.GetComponent<Rigidbody2D>().velocity.y);
			AnimateState ();
			whiteblock.transform.rotation = new Quaternion (0,0,0,1);
		} else if (left && processed && !right || Input.GetKeyDown("left")) {
			PlayerWrap.GetComponent<Rigidbody2D>().velocity = new Vector2 (-1 * speed, PlayerWrap.GetComponent<Rigidbody2D>().velocity.y);
			AnimateState ();
			whiteblock.transform.rotation = new Quaternion (0,180,0,1);
		}

	}
	void Update()
	{

		// The keyboard path sets the same velocity, and releasing right clears the same animator
		// flags as OnPointerUp.
		if (Input.GetKey ("right")) {
			PlayerWrap.GetComponent<Rigidbody2D>().velocity = new Vector2 (1 * speed, PlayerWrap.GetComponent<Rigidbody2D>().velocity.y);
			AnimateState ();
		} else if (Input.GetKey ("left")) {
			PlayerWrap.GetComponent<Rigidbody2D>().velocity = new Vector2 (-1 * speed, PlayerWrap.GetComponent<Rigidbody2D>().velocity.y);
			AnimateState ();
		}
		if (Input.GetKeyUp ("right")) {
			Player.gameObject.GetComponent<Animator> ().SetBool ("right", false);
			Player.gameObject.GetComponent<Animator> ().SetBool ("editStage1", false);
		} else if (Input.GetKeyDown (KeyCode.Space)) {
			// Space applies the jump force without the isGrounded check that Jump uses.
			timerJump = 0.8f;
			Player.gameObject.GetComponent<Animator> ().SetTrigger ("jump");
			PlayerWrap.GetComponent<Rigidbody2D>().AddForce (new Vector2(0, 1200 ));
		}

	}



	public void Jump()
	{
		Debug.Log (Character.isGrounded);
		// Jumps only while Character's collision callbacks report layer-8 contact, with 1200
		// upward force.
		if (Character.isGrounded == true) {
			Player.gameObject.GetComponent<Animator> ().SetTrigger ("jump");
			PlayerWrap.GetComponent<Rigidbody2D>().AddForce (new Vector2(0, 1200 ));
		}
	}

	public void Attack()
	{
		// Clearing all three triggers stops an earlier queued attack from firing after this one.
		Player.GetComponent<Animator> ().ResetTrigger ("attack1");
		Player.GetComponent<Animator> ().ResetTrigger ("attack2");
		Player.GetComponent<Animator> ().ResetTrigger ("attack3");
			
		switch (typeAnimation) {
		case 0:
			Player.GetComponent<Animator> ().SetTrigger ("attack1");
		break;
		case 1:
			Player.GetComponent<Animator> ().SetTrigger ("attack2");
		break;
		case 2:
			Player.GetComponent<Animator> ().SetTrigger ("attack3");
		break;
		}

		// Chosen after the switch, so the first attack is always attack1 and each later one is
		// random among 0, 1 and 2 (the int max is exclusive).
		typeAnimation = Random.Range (0, 3);
	}
	public void SuperAttack()
	{
		Player.GetComponent<Animator> ().SetTrigger ("superAttack");
		StartCoroutine (SuperAttackInst ());
	}

	private void AnimateState()
	{
		// Near an editObject the walk flag gives way to editStage1.
		if (TriggerEditObject == true) {
			Player.gameObject.GetComponent<Animator> ().SetBool ("right", false);
			Player.gameObject.GetComponent<Animator> ().SetBool ("editStage1", true);
		} else {
			Player.gameObject.GetComponent<Animator> ().SetBool ("editStage1", false);
			Player.gameObject.GetComponent<Animator> ().SetBool ("right", true);
		}
	}

	IEnumerator SuperAttackInst()
	{
		yield return new WaitForSeconds (1.5f);
		// Spikes appear 1.5 seconds after the animation starts, 3 units right of and 2.5 below the
		// wrapper, and are removed 4 seconds later.
		SpikesClone = Instantiate (Spikes, new Vector2(PlayerWrap.transform.position.x + 3, PlayerWrap.transform.position.y - 2.5f), Quaternion.identity);
		yield return new WaitForSeconds (4f);
		Destroy (SpikesClone);
	}

	public void DeleteAllSaves(){
		// Wipes every saved key: checkpoint, lives, pro and FirstStart.
		PlayerPrefs.DeleteAll ();
	}
}

public class EnemyStaticObject1: MonoBehaviour {

	void OnTriggerEnter2D(Collider2D collision)
	{
		// Fires for any collider that enters, whatever its tag.
		GetComponent<Animator> ().SetTrigger("in");
	}
}

public class Spear : MonoBehaviour {

	Vector3 oldposition;
	public GameObject CharacterSpearSpown;
	private GameObject ForceSpearDetal;
	public GameObject SpearPrefab;
	private GameObject clone;
	public float spearTime = 0.25f;
		
	public void OnMouseDown(){
		// Lerp clamps t to 1, so once Time.time passes 1 this is the vector from the spawn point
		// to this object; straight up gives 90 - 75 = 15 degrees.
		Vector3 direction = Vector3.Lerp(oldposition, transform.position, Time.time) - CharacterSpearSpown.transform.position;
		float rotation = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 75f;
		clone = Instantiate (SpearPrefab, CharacterSpearSpown.transform.position, Quaternion.identity);
		clone.transform.rotation = Quaternion.Euler (0, 0, rotation);
		// Parented to the spawn point so it moves with the character until released.
		clone.transform.parent = CharacterSpearSpown.transform;
		StartCoroutine (SpearTimerAnimation());
	}

	IEnumerator SpearTimerAnimation()
	{
		yield return new WaitForSeconds (spearTime);
		// After spearTime the ForceSpear child turns dynamic and gets an impulse of four times the
		// spawn-to-target vector, and the clone itself turns dynamic too.
		GameObject Child = clone.transform.FindChild ("ForceSpear").gameObject;
		Child.GetComponent<Rigidbody2D> ().isKinematic = false;
		Child.GetComponent<Rigidbody2D>().AddForce ((transform.position - CharacterSpearSpown.transform.position) * 4, ForceMode2D.Impulse);
		clone.GetComponent<Rigidbody2D> ().isKinematic = false;
	}


}

	
    
public class TreesBreak : MonoBehaviour
{
	public GameObject ParticleSystem;
	public GameObject parent;
	public bool tree1;
	public bool tree2;

	void OnTriggerEnter2D(Collider2D collision)
	{
		// tree1 plays sound, particles and the parent's animation; tree2 hands the parent to
		// physics. Both flags may be set together.
		if (collision.tag == "player" && tree1) {
			GetComponent<AudioSource> ().enabled = true;
			ParticleSystem.SetActive (true);
			parent.GetComponent<Animator> ().SetTrigger ("in");
		}
		if (collision.tag == "player" && tree2) {
			GetComponent<AudioSource> ().enabled = true;
			parent.GetComponent<Rigidbody2D>().isKinematic = false;

			}
	}
}

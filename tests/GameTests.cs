/*
 * Drives the example's Level1 and Menu scenes through the host's typed lines and checks the
 * results through object lookups, public fields, saved prefs and Animator parameters. The
 * constructor clears saves and the static fields that outlive a scene load, then loads Level1 and
 * runs one frame, so Start has been called before each test body. Paired waits such as 2.9 then
 * 0.2 s bracket the time a timed effect is expected, so the test fails whether it comes early or
 * late. Send lines run no frame, so a test adds a wait where an effect needs one.
 */
using UnityEngine;
using Xunit;

// One test a job, run through the example's scenes and typed lines. The engine's state is
// static, so the tests stay in this one class, which xunit runs one test at a time.
public class GameTests
{
	/// <summary>
	/// xunit builds a new instance for each test, so this runs before every one. DeleteAll also
	/// rewrites PlayerPrefs.txt empty, so nothing saved by an earlier run leaks in.
	/// </summary>
	public GameTests() {
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Character.isGrounded = false;
		Controller.TriggerEditObject = false;
		Game.Register();
		Run("load Level1", "wait 0.02");
	}

	static void Run(params string[] lines) {
		foreach (string line in lines) Game.Run(line);
	}

	static GameObject Find(string name) {
		return Game.Find(name);
	}

	/// <summary>
	/// This throws NullReferenceException when no object has the name, and gives null when the
	/// object lacks the component.
	/// </summary>
	static T Get<T>(string name) {
		return Find(name).GetComponent<T>();
	}

	static Vector3 At(string name) {
		return Find(name).transform.position;
	}

	/// <summary>
	/// A parameter never set reads false, and a trigger stays true until ResetTrigger, which is why
	/// some tests reset one before checking that it is set again.
	/// </summary>
	static bool Param(string name, string parameter) {
		return Get<Animator>(name).GetBool(parameter);
	}

	static Vector2 Velocity() {
		return Get<Rigidbody2D>("CharacterWrapperNew").velocity;
	}

	/// <summary>
	/// The stub's position setter shifts children by the same offset, so Character and
	/// CharacterSpearSpown move with the wrapper.
	/// </summary>
	static void MovePlayer(float x, float y) {
		Find("CharacterWrapperNew").transform.position = new Vector3(x, y, 0);
	}

	[Fact]
	public void CameraFollowsOnTheSideThePlayerWalksTo() {
		Assert.Equal(new Vector3(2, 1, 0), At("Main Camera"));
		Run("press right", "wait 2");
		Assert.True(At("Main Camera").x > At("CharacterWrapperNew").x && At("Main Camera").x > 2);
		Run("release right", "press left", "wait 4", "release left");
		Assert.True(Get<CameraScript>("Main Camera").faceLeft);
		Assert.True(At("Main Camera").x < At("CharacterWrapperNew").x);
		MovePlayer(0, -5);
		Vector3 held = At("Main Camera");
		Run("wait 1");
		Assert.Equal(held, At("Main Camera"));
	}

	[Fact]
	public void LevelStartsAtStartPointOrTheCheckpoint() {
		Assert.Equal(At("StartPoint"), At("CharacterWrapperNew"));
		Assert.Equal(3, Character.lifes);
		Assert.True(Find("Life3").activeSelf);
		Assert.False(Find("infinity").activeSelf);
		PlayerPrefs.SetInt("FirstStart", 1);
		PlayerPrefs.SetFloat("PointPositionX", 30);
		PlayerPrefs.SetFloat("PointPositionY", 5);
		PlayerPrefs.SetInt("lifes", 2);
		Run("load Level1", "wait 0.02");
		Assert.Equal(new Vector3(30, 5, 5), At("CharacterWrapperNew"));
		Assert.Equal(2, Character.lifes);
		Assert.True(Find("Life2").activeSelf && !Find("Life3").activeSelf);
		PlayerPrefs.SetInt("pro", 1);
		Run("load Level1", "wait 0.02");
		Assert.False(Find("Lifes").activeSelf);
		Assert.True(Find("infinity").activeSelf);
	}

	[Fact]
	public void TapThrowsATomahawkTowardTheTap() {
		// This tap lands at (2, -1.4) in the world, and it is expected to throw nothing.
		Run("tap 640 200", "wait 1");
		Assert.False(Param("Character", "tamahawk"));
		Assert.Null(Find("Tomahawk(Clone)"));
		Run("tap 1000 400");
		Assert.True(Param("Character", "tamahawk"));
		Assert.True(Find("Character").transform.localScale.x > 0);
		// Between 0.5 and 0.7 s after the throwing tap, the clone is expected to appear, moving at
		// 1.2 times the tap's world point, about (8.88, 1.92).
		Run("wait 0.5");
		Assert.Null(Find("Tomahawk(Clone)"));
		Run("wait 0.2");
		// With the camera at (2, 1) and size 5.4 the tap is at (7.4, 1.6).
		Vector2 velocity = Get<Rigidbody2D>("Tomahawk(Clone)").velocity;
		Assert.Equal(7.4 * 1.2, velocity.x, 3);
		Assert.Equal(1.6 * 1.2, velocity.y, 3);
		Run("tap 100 400");
		Assert.True(Find("Character").transform.localScale.x < 0);
	}

	[Fact]
	public void ZoomPastCameraZoomAndParallax() {
		MovePlayer(161, 0);
		Run("wait 1");
		Assert.Equal(7.7f, Get<Camera>("Main Camera").orthographicSize);
		Assert.Equal(16.1, At("solid1").x, 3);
		Assert.Equal(5.05, At("solid2").x, 3);
		MovePlayer(0, 0);
		Run("wait 1");
		Assert.Equal(5.4f, Get<Camera>("Main Camera").orthographicSize);
	}

	[Fact]
	public void DeathTakesALifeAndRespawnsAtTheCheckpoint() {
		// DeadPoint, at (20, 5), is touched first, and after the death the wrapper is expected
		// back at that x and y, with z 5.
		Run("send CharacterWrapperNew OnTriggerEnter2D DeadPoint", "send CharacterWrapperNew OnTriggerEnter2D dead-object");
		Assert.True(Find("PlayerRegDoll").activeSelf && !Find("Character").activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("lifes"));
		// The waits of 2.9 s and then 0.2 s bracket a respawn at about 3 s: the ragdoll is still
		// up at 2.9 s, and the player has moved by 3.1 s.
		Run("wait 2.9");
		Assert.True(Find("PlayerRegDoll").activeSelf);
		Run("wait 0.2");
		Assert.Equal(new Vector3(20, 5, 5), At("CharacterWrapperNew"));
		Assert.Equal(2, Character.lifes);
		Character.lifes = 0;
		Run("send CharacterWrapperNew OnTriggerEnter2D dead-object", "wait 4");
		Assert.True(Find("DeadInfoemation").activeSelf && Find("PlayerRegDoll").activeSelf);
		PlayerPrefs.SetInt("pro", 1);
		Run("load Level1", "wait 0.02", "send CharacterWrapperNew OnTriggerEnter2D dead-object", "wait 3.1");
		Assert.False(Find("PlayerRegDoll").activeSelf);
		Character.lifes = 2;
		// Quit sends OnApplicationQuit to every object, which is expected to save the current
		// lifes count.
		Engine.Quit();
		Assert.Equal(2, PlayerPrefs.GetInt("lifes"));
	}

	[Fact]
	public void WaterSinksTheCharacter() {
		Run("send CharacterWrapperNew OnTriggerEnter2D water");
		Assert.True(Param("Character", "sink"));
		Assert.False(Find("ControlPanel").activeSelf);
		Assert.Equal(0.3f, Get<Rigidbody2D>("CharacterWrapperNew").gravityScale);
	}

	[Fact]
	public void ButtonsAndArrowKeysWalk() {
		// Send hands OnPointerDown a new PointerEventData, and the 0.1 s wait lets the walk run
		// for 5 frames.
		Run("send Right OnPointerDown", "wait 0.1");
		Assert.Equal(1, Velocity().x);
		Assert.True(Find("Character").transform.localScale.x > 0 && Param("Character", "right"));
		Run("send Right OnPointerUp");
		Assert.False(Param("Character", "right"));
		Run("send Left OnPointerDown", "wait 0.1", "send Left OnPointerUp");
		Assert.Equal(-1, Velocity().x);
		Assert.True(Find("Character").transform.localScale.x < 0);
		Run("press right");
		Assert.Equal(1, Velocity().x);
		Run("release right", "press left", "release left");
		Assert.Equal(-1, Velocity().x);
		Run("send CharacterWrapperNew OnTriggerStay2D editObject", "press right");
		Assert.True(Param("Character", "editStage1") && !Param("Character", "right"));
		Run("release right", "send CharacterWrapperNew OnTriggerExit2D Ground");
		Assert.False(Controller.TriggerEditObject || Param("Character", "editIdle"));
	}

	[Fact]
	public void JumpNeedsGroundOnLayer8() {
		// Jump is called straight on the Right button's Controller. A collision with EnemyMonster,
		// on layer 0, is expected to allow no jump, and one with Ground, on layer 8, to allow it.
		Run("send Right Jump", "send CharacterWrapperNew OnCollisionEnter2D EnemyMonster", "send Right Jump");
		Assert.False(Param("Character", "jump"));
		Run("send CharacterWrapperNew OnCollisionEnter2D Ground", "send Right Jump");
		Assert.True(Param("Character", "jump") && Velocity().y > 0);
		Run("send CharacterWrapperNew OnCollisionExit2D Ground");
		Assert.False(Character.isGrounded);
		Get<Animator>("Character").ResetTrigger("jump");
		Run("press space", "release space");
		Assert.True(Param("Character", "jump"));
	}

	[Fact]
	public void AttacksAndSuperAttackSpikes() {
		Animator animator = Get<Animator>("Character");
		animator.SetTrigger("attack3");
		Run("send Right Attack");
		Assert.True(animator.GetBool("attack1") && !animator.GetBool("attack3"));
		Run("send Right Attack");
		Assert.Single(new[] { "attack1", "attack2", "attack3" }, animator.GetBool);
		// The waits of 1.4 s and then 0.2 s bracket the appearance of the spikes, and the 4 s
		// after that their removal.
		Run("send Right SuperAttack", "wait 1.4");
		Assert.True(animator.GetBool("superAttack"));
		Assert.Null(Find("Spikes(Clone)"));
		Run("wait 0.2");
		Assert.Equal(new Vector3(3, -2.5f, 0), At("Spikes(Clone)"));
		Run("wait 4");
		Assert.Null(Find("Spikes(Clone)"));
	}

	[Fact]
	public void DeleteAllSavesForgetsTheCheckpoint() {
		Run("send CharacterWrapperNew OnTriggerEnter2D DeadPoint", "send Right DeleteAllSaves", "load Level1", "wait 0.02");
		Assert.Equal(At("StartPoint"), At("CharacterWrapperNew"));
	}

	[Fact]
	public void TomahawkHurtsTheEnemyAndUltaShakesOnGround() {
		Run("tap 1000 400", "wait 0.7", "send Tomahawk(Clone) OnTriggerEnter2D EnemyMonster");
		Assert.Equal(190, Get<EnemyMonster>("EnemyMonster").health);
		Assert.True(Param("Main Camera", "bit") && Param("Splash", "splash"));
		Run("send Tomahawk(Clone) OnTriggerExit2D EnemyMonster");
		Assert.False(Param("Splash", "splash"));
		Get<Animator>("Main Camera").ResetTrigger("bit");
		Run("send Tomahawk(Clone) OnTriggerEnter2D Ground");
		Assert.False(Param("Main Camera", "bit") || Param("Splash", "splash"));
		Get<tomahawk>("Tomahawk(Clone)").ulta = true;
		Run("send Tomahawk(Clone) OnTriggerEnter2D Ground");
		Assert.True(Param("Main Camera", "bit") && Param("Splash", "splash"));
		Get<EnemyMonster>("EnemyMonster").health = 10;
		// Destroy takes effect at the end of a frame, so one frame must run before the enemy is
		// gone.
		Run("send Tomahawk(Clone) OnTriggerEnter2D EnemyMonster", "wait 0.02");
		Assert.Null(Find("EnemyMonster"));
	}

	[Fact]
	public void MonsterGulyaChargesOnceItSeesThePlayer() {
		Run("wait 0.5");
		Assert.False(Get<AudioSource>("MonsterGulya").enabled || Param("Main Camera", "bit"));
		// At x 20 the player is in the monster's sight, and one frame is expected to start its
		// charge at -10 units per second.
		MovePlayer(20, 0);
		Run("wait 0.02");
		Assert.True(Get<AudioSource>("MonsterGulya").enabled && Param("Main Camera", "bit"));
		Assert.Equal(-10, Get<Rigidbody2D>("MonsterGulya").velocity.x);
		// The waits of 9.9 s and then 0.2 s bracket the removal of the monster at about 10 s into
		// the charge.
		Run("wait 9.9");
		Assert.NotNull(Find("MonsterGulya"));
		Run("wait 0.2");
		Assert.Null(Find("MonsterGulya"));
	}

	[Fact]
	public void TeleportMovesThePlayerAfterTheInAnimation() {
		AudioSource audio = Get<AudioSource>("Character");
		Run("send Teleport OnMouseDown");
		Assert.True(audio.clip.name == "TeleportIn" && audio.isPlaying && Param("Character", "teleportIN"));
		// The move to the Teleport's x and y, with z 2, is expected between 1.1 and 1.3 s after
		// the click.
		Run("wait 1.1");
		Assert.Equal(At("StartPoint"), At("CharacterWrapperNew"));
		Run("wait 0.2");
		Assert.Equal(new Vector3(4, 3, 2), At("CharacterWrapperNew"));
		Assert.True(audio.clip.name == "TeleportOut" && Param("Character", "teleportOut"));
		Run("send Teleport OnMouseDown");
		Assert.False(Param("Character", "teleportIN"));
		Run("wait 1");
		MovePlayer(9, 3);
		Run("wait 0.02", "send Teleport OnMouseDown");
		Assert.False(Param("Character", "teleportIN"));
	}

	[Fact]
	public void SpearFliesAtTheClickedTarget() {
		Run("wait 1", "send SpearTarget OnMouseDown");
		Assert.Equal(Find("CharacterSpearSpown").transform, Find("Spear(Clone)").transform.parent);
		// The target lies at 32.47 degrees from the spawn point, so the spear turns by -42.53 about z.
		Quaternion turn = Find("Spear(Clone)").transform.rotation;
		Assert.True(Mathf.Abs(turn.z + 0.3626f) < 0.001f && Mathf.Abs(turn.w - 0.9320f) < 0.001f);
		Run("wait 0.3");
		Rigidbody2D force = Get<Rigidbody2D>("ForceSpear");
		Assert.False(Get<Rigidbody2D>("Spear(Clone)").isKinematic || force.isKinematic);
		// The spawn point is at (0.5, 0.5) and the target at (6, 4), a difference of (5.5, 3.5),
		// and the expected velocity is four times that.
		Assert.Equal(new Vector2(22, 14), force.velocity);
		Run("send ForceSpear OnTriggerEnter2D Ground");
		Assert.False(force.simulated);
	}

	[Fact]
	public void TreesBreakOnlyForThePlayer() {
		Run("send Tree1 OnTriggerEnter2D EnemyMonster", "send Tree2 OnTriggerEnter2D EnemyMonster");
		Assert.False(Get<AudioSource>("Tree1").enabled || Get<AudioSource>("Tree2").enabled);
		// The wrapper's CapsuleCollider2D is found by GetComponent<Collider2D>, being a subclass,
		// so the wrapper can be sent as the other party.
		Run("send Tree1 OnTriggerEnter2D CharacterWrapperNew", "send Tree2 OnTriggerEnter2D CharacterWrapperNew");
		Assert.True(Get<AudioSource>("Tree1").enabled && Find("Particles").activeSelf && Param("Tree1Parent", "in"));
		Assert.True(Get<AudioSource>("Tree2").enabled && !Get<Rigidbody2D>("Tree2Parent").isKinematic);
	}

	[Fact]
	public void OnlyATomahawkCutsTheRope() {
		Run("send Rope OnTriggerEnter2D EnemyMonster", "wait 0.02");
		Assert.NotNull(Find("Rope"));
		Run("tap 1000 400", "wait 0.7", "send Rope OnTriggerEnter2D Tomahawk(Clone)", "wait 0.02");
		Assert.Null(Find("Rope"));
	}

	[Fact]
	public void ThunderAfterRangeThenBetweenMinAndMax() {
		// range 3, min 2, max 4
		Run("wait 2.9");
		Assert.False(Param("Grom", "grom"));
		Run("wait 0.2");
		Assert.True(Param("Grom", "grom"));
		Get<Animator>("Grom").ResetTrigger("grom");
		// After the first strike at about 3 s, the next is expected 2 to 4 s later, so there is
		// none by 1.8 s and one by 4 s.
		Run("wait 1.8");
		Assert.False(Param("Grom", "grom"));
		Run("wait 2.2");
		Assert.True(Param("Grom", "grom"));
	}

	[Fact]
	public void StaticTrapTriggersOnAnyContact() {
		Run("send Trap OnTriggerEnter2D EnemyMonster");
		Assert.True(Param("Trap", "in"));
	}

	[Fact]
	public void PauseHoldsCoroutinesAndFixedUpdate() {
		// At timeScale 0 the frames add no game time, so the teleport's timed steps and
		// FixedUpdate wait, and the tap is expected to throw nothing.
		Run("send Teleport OnMouseDown", "send Pause PausePlayF");
		Assert.True(Find("Window").activeSelf && Time.timeScale == 0);
		Run("tap 1000 400", "wait 2");
		Assert.Equal(At("StartPoint"), At("CharacterWrapperNew"));
		Assert.False(Param("Character", "tamahawk"));
		// 1.3 s after unpausing, the teleport is expected to have finished and the window to be
		// closed.
		Run("send Pause PausePlayF", "wait 1.3");
		Assert.False(Find("Window").activeSelf);
		Assert.Equal(new Vector3(4, 3, 2), At("CharacterWrapperNew"));
		// backToMenu is expected to reset timeScale to 1 and load Menu, which removes every Level1
		// object.
		Run("send Pause PausePlayF", "send Pause backToMenu");
		Assert.True(Time.timeScale == 1 && Find("Menu") != null && Find("CharacterWrapperNew") == null);
	}

	[Fact]
	public void MenuClearsTheSavedStartAndOpensMaps() {
		PlayerPrefs.SetInt("FirstStart", 1);
		Character.firstStart = 1;
		// OpenMaps and CloseMap are sent after one frame of Menu, and both Maps triggers are
		// expected to read true, as neither is reset.
		Run("load Menu", "wait 0.02", "send Menu OpenMaps", "send Menu CloseMap");
		Assert.True(PlayerPrefs.GetInt("FirstStart") == 0 && Character.firstStart == 0);
		Assert.True(Param("Maps", "in") && Param("Maps", "Out"));
	}
}

/*
 * Drives one penguin's walking, turning, animation and fall off an edge. UpdateMovement, called
 * with a time delta, moves the CharacterController in steps of m_UpdateInterval, while Update
 * keeps the collision helpers, sprite mirroring and walk clips in line with the heading. The
 * trigger and collision callbacks reverse the penguin off other penguins or start a tip at an
 * edge. TipContinue then waits a second and, unless OnPenguinClicked cleared m_Tipping, dives the
 * penguin, spawns a splash, notifies the spawner and scoreboard, and destroys it. SwitchAnimation
 * picks sprite clips by MovementPriority, so callers reset m_CurrentMovementState to UNKNOWN
 * before forcing a lower-priority clip.
 */
using UnityEngine;
using System.Collections;

public class PenguinControl : MonoBehaviour{
	
	/// <summary>
	/// Values index both MovementNames and MovementPriority, so all three must keep the same order
	/// and length. UNKNOWN means no clip is chosen and MAXIMUM bounds the valid range.
	/// </summary>
	private enum MovementStates {
		UNKNOWN = -1,
		FRONT_FALL = 0,
		FRONT_POKE,
		FRONT_SHIVER,
		FRONT_SWIMMING,
		FRONT_TIP,
		FRONT_WALK,
		BACK_FALL,
		BACK_POKE,
		BACK_SHIVER,
		BACK_TIP,
		BACK_WALK,
		FRONT_JUMPING,
		BACK_JUMPING,
		BACK_WAVE,
		BACK_WAVEINTRO,
		BACK_WAVELOOP,
		BACK_WAVEOUTRO,
		MAXIMUM
	}

	Vector3 	m_MoveDirection = Vector3.zero;
	Vector3 	m_LastMoveDirection = Vector3.zero;
	float 		m_LastMoveEuler = 0;
	float 		m_TurnRate;
	float 		m_Gravity = 20.0f;
	float 		m_Speed = 2.0f;
	float 		m_TurnAmount = 0.5f;
	float		m_Scale = 1.0f;
	public float		m_FallDistance = 0.7f;

	int			m_CurrentMovementState = (int)MovementStates.UNKNOWN;

	/// <summary>
	/// Set when the code itself turns the penguin, so UpdateMovement keeps that turn instead of
	/// undoing it.
	/// </summary>
	bool		m_ForcedDirection = false;
	bool		m_FacingCamera = true;
	bool		m_MovementFalling = false;
	bool		m_MovementStopped = false;
	bool		m_MovementFrozen = false;
	bool		m_Tipping = false;
	/// <summary>
	/// Random key of the latest tip; any TipContinue run whose key no longer matches gives up.
	/// </summary>
	int			m_TippingID = 0;

	string[] 	MovementNames = {
			"Front-Fall", "Front-Poke", "Front-Shiver", "Front-Swimming", "Front-Tip",
			"Front-Walk",
			"Back-Fall", "Back-Poke", "Back-Shiver", "Back-Tip", "Back-Walk",
			"Front-Jumping", "Back-Jumping",
			"Back-Wave", "Back-WaveIntro", "Back-WaveLoop", "Back-WaveOutro"
	};
	/// <summary>
	/// A state with higher priority blocks a switch to a lower one until m_CurrentMovementState is
	/// reset to UNKNOWN.
	/// </summary>
	int[]		MovementPriority = {
			1, 2, 2, 1, 1,
			0,
			1, 2, 2, 1, 0,
			3, 3,
			2, 3, 4, 5
	};

	public float	m_UpdateInterval = 0.25f;
	public float m_LastUpdate = 0;

	CharacterController m_Controller;

	public Transform 	m_PenguinSprite;
	tk2dAnimatedSprite	m_tk2dSprite;
	
	public GameObject 	m_PenguinJumpObject;

	public AudioClip[] 	m_ChirpAudio;

	/// <summary>
	/// Counts frames without a parent. It is never reset, so the total is cumulative.
	/// </summary>
	int			m_BadContainerCount = 0;

	public GameObject	m_CollisionTop;
	public GameObject	m_CollisionBottom;
	Vector3		m_CollisionTopPosition = Vector3.zero;
	Vector3		m_CollisionBottomPosition = Vector3.zero;

	public PenguinCollider m_PenguinCollider;

	/// <summary>
	/// Seconds since the last bounce or click; bounces need at least 1 s and the half-turn check
	/// needs more than 0.1 s.
	/// </summary>
	float m_LastCollisionTime = 0;
	/// <summary>
	/// -1 means no recovery is being timed; a click on a tipping penguin sets it to 0 and Update
	/// then counts up.
	/// </summary>
	float m_LastClickRecovery = -1;

	public GameObject m_SplashPrefab;
	public GameObject m_SplashAudioPrefab;
	public float m_SplashElevation = 3;

	public GameObject m_Container;

	// Use this for initialization
	void Start() {
		// Starting as falling makes UpdateMovement step on every call, without turning, so gravity
		// applies from the first frame.
		m_MovementFalling = true;

		// About one penguin in four is smaller and faster: speed 2 becomes 2.8 and scale becomes
		// 0.75.
		float chanceOfScaleChange = Random.Range(0f, 1f);
		if (chanceOfScaleChange < 0.25f) {
			m_Speed *= 1.4f;
			m_Scale *= 0.75f;
			transform.localScale *= m_Scale;
		}

		if (m_PenguinSprite != null) {
			m_tk2dSprite = m_PenguinSprite.GetComponent<tk2dAnimatedSprite>();
		}

		m_Controller = GetComponent<CharacterController>();

		// FRONT_JUMPING has priority 3, so walk clips cannot replace it until the state is reset,
		// for example by WalkAnimation.
		SwitchAnimation( (int)MovementStates.FRONT_JUMPING );
		ChangeTurnRate( );

		if (m_CollisionTop != null) {
			m_CollisionTopPosition = m_CollisionTop.transform.localPosition;
		}

		if (m_CollisionBottom != null) {
			m_CollisionBottomPosition = m_CollisionBottom.transform.localPosition;
		}
	}

	/// <summary>
	/// Accumulates delta and steps only once m_UpdateInterval has passed, unless falling or frozen,
	/// in which case every call steps. The whole accumulated time is then applied at once and
	/// cleared.
	/// </summary>
	public void UpdateMovement( float delta ) {
		m_LastUpdate += delta;
		if (m_LastUpdate < m_UpdateInterval && m_MovementFalling == false && m_MovementFrozen == false) {
			return;
		}

		if (m_MovementStopped == false) {
			//movement
			if (m_Controller != null) {
				// Horizontal speed is refreshed only on the ground and while not falling, which
				// also zeroes the vertical part; a fall keeps the outward direction set by
				// TipContinue.
				if (m_Controller.isGrounded == true && m_MovementFalling == false) {
					m_MoveDirection = transform.forward * m_Speed;
				}
			}

			float y = transform.eulerAngles.y;
			// A yaw change of 170 to 190 degrees either way since the last step, not flagged as
			// forced and more than 0.1 s after a bounce, is undone; for example, 10 to 190 reverts
			// to 10.
			if (((y - m_LastMoveEuler) > 170 && (y - m_LastMoveEuler) < 190 || (y - m_LastMoveEuler) < -170 && (y - m_LastMoveEuler) > -190) && m_ForcedDirection == false && m_LastCollisionTime > 0.1f) {
				transform.eulerAngles = new Vector3( 0, m_LastMoveEuler, 0 );
			}
			else {
				m_LastMoveEuler = y;
				m_ForcedDirection = false;
			}

			if (m_MovementFalling == false) {
				transform.eulerAngles = transform.eulerAngles + new Vector3( 0, m_TurnRate, 0 );
			}
			// Vertical speed drops with elapsed time: a 0.25 s step with gravity 20 lowers it by
			// 5.
			m_MoveDirection.y -= m_Gravity * m_LastUpdate;

			if (m_Controller != null) {
				m_Controller.Move( m_MoveDirection * m_LastUpdate );
				if (m_LastMoveDirection != m_MoveDirection) {
					m_LastMoveDirection = m_MoveDirection;
				}
			}
		}

		m_LastUpdate = 0;
	}
	
	// Update is called once per frame
	void Update() {
		// Keeps each helper at its stored offset times 1.25 in world space. The offset is added to
		// the world position and converted back to local, so the penguin's rotation and scale do
		// not move it.
		if (m_CollisionTop != null) {
			Vector3 position = transform.position;
			position += m_CollisionTopPosition*1.25f;
			m_CollisionTop.transform.localPosition = transform.InverseTransformPoint(position);
		}

		if (m_CollisionBottom != null) {
			Vector3 position = transform.position;
			position += m_CollisionBottomPosition*1.25f;
			m_CollisionBottom.transform.localPosition = transform.InverseTransformPoint(position);
		}

		if (m_LastClickRecovery > -1) {
			m_LastClickRecovery += Time.deltaTime;
		}

		m_LastCollisionTime += Time.deltaTime;

		if (transform.parent == null) {
			// On the 101st parentless frame the penguin destroys itself.
			m_BadContainerCount++;

			if (m_BadContainerCount > 100) {
				print( "PenguinControl.Update() Bad Container!  Self destructing!" );
				Destroy( gameObject );
				return;
			}

		}

		//based on a camera at z = -30 looking at 0, 0, 0
		if( transform.rotation.eulerAngles.y < 60 || transform.rotation.eulerAngles.y > 300 ) {
			// Yaw under 60 or over 300 points away from the camera, so the back walk plays; walk
			// clips only switch while neither falling nor frozen.
			if (m_MovementFalling == false && m_MovementFrozen == false) {
				SwitchAnimation( (int)MovementStates.BACK_WALK );
			}
			m_FacingCamera = false;
		}
		else {
			if (m_MovementFalling == false && m_MovementFrozen == false) {
				SwitchAnimation( (int)MovementStates.FRONT_WALK );
			}
			m_FacingCamera = true;
		}

		//this has to be done for the worldspace UI
		if (m_MovementFalling == true)
			return;

		if (m_MovementFrozen == true)
			return;

		if (m_MovementStopped == true)
			return;

		// The sprite's x scale is mirrored to -1 for headings over 180 degrees.
		float scale = 1;
		//based on a camera at z = -30 looking at 0, 0, 0
		if (transform.rotation.eulerAngles.y > 180 ) {
			scale *= -1;
		}

		Transform spriteAimer = transform.Find( "SpriteAimer" ).transform;
		if( spriteAimer != null && m_MovementStopped == false) {
			spriteAimer.localScale = new Vector3( scale, spriteAimer.localScale.y, spriteAimer.localScale.z );
		}
	}

	/// <summary>
	/// Ignores out-of-range or unchanged states and any state of lower priority than the current
	/// one. For example, FRONT_WALK (0) to FRONT_TIP (1) switches, but FRONT_TIP back to FRONT_WALK
	/// is refused unless the state was first reset to UNKNOWN. A name with no clip changes the
	/// state but plays nothing.
	/// </summary>
	void SwitchAnimation( int movementState ) {
		if (movementState <= (int)MovementStates.UNKNOWN || movementState >= (int)MovementStates.MAXIMUM) {
			return;
		}
		if (m_CurrentMovementState == movementState) {
			return;
		}

		if (m_CurrentMovementState != (int)MovementStates.UNKNOWN) {
			if (MovementPriority[m_CurrentMovementState] > MovementPriority[movementState]) {
				return;
			}
		}

		m_CurrentMovementState = movementState;

		int animationId = m_tk2dSprite.GetClipIdByName( MovementNames[m_CurrentMovementState] );
		if (animationId != -1) {
			m_tk2dSprite.Play( animationId );
		}
	}

	void ChangeTurnRate() {
		// Gives a random turn between -0.5 and 0.5 degrees per movement step, so each penguin
		// walks its own gentle arc.
		m_TurnRate = Random.Range( -1.0f, 1.0f ) * m_TurnAmount;
	}

	void OnTriggerEnter( Collider other ) {
		if (other == null)
			return;
		// Bounces off another macaroni penguin or a bounce trigger. It is skipped while frozen,
		// falling or stopped, within 1 s of the last bounce, on a 10-in-99 random draw, or when
		// the trigger is this penguin's own child.
		if ( other.gameObject.name == "PenguinMacaroni(Clone)" || other.gameObject.name == "TriggerBounce" ) {
			if (m_MovementFrozen == true)
				return;
			if (m_MovementFalling == true)
				return;
			if (m_MovementStopped == true)
				return;
			if (m_LastCollisionTime < 1.0f || Random.Range( 0, 99 ) < 10)
				return;
			if (other.gameObject.transform.parent == transform)
				return;

			transform.eulerAngles = new Vector3( 0, transform.eulerAngles.y + 180, 0 );
			m_ForcedDirection = true;

			m_LastCollisionTime = 0;
			return;
		}

		// Past this point only edge contacts matter; sprite and helper colliders are ignored, as
		// is everything while falling.
		if (other.gameObject.name == "Sprite" || m_MovementFalling == true || other.gameObject.name == "CollisionTop" || other.gameObject.name == "CollisionBottom") {
			return;
		}

		if (m_PenguinCollider != null) {
			if (m_PenguinCollider.m_InsideEdge == false) {
				return;
			}
		}

		if (m_PenguinJumpObject != null) {
			if (m_PenguinJumpObject.animation.isPlaying == true) {
				return;
			}
		}

		if (other.gameObject != null) {
			// Edge tiles tip any penguin; EdgeMacaroni tiles tip only macaroni penguins.
			if (other.gameObject.CompareTag("Edge") == true || (other.gameObject.CompareTag("EdgeMacaroni") == true && name == "PenguinMacaroni(Clone)" )) {
				if (m_FacingCamera) {
					SwitchAnimation( (int)MovementStates.FRONT_TIP );
				}
				else {
					SwitchAnimation( (int)MovementStates.BACK_TIP );
				}
				MovementStop( );

				m_Tipping = true;
				// A fresh random key marks this tip, so a TipContinue left over from an earlier
				// tip finds a mismatch and stops.
				m_TippingID = Random.Range( 0, 1000000 );
				StartCoroutine( "TipContinue", m_TippingID );
			}
		}
	}

	void OnCollisionEnter( Collision c ) {
		if (m_MovementFrozen == true)
			return;
		if (m_MovementFalling == true)
			return;
		if (m_MovementStopped == true)
			return;
		// Proceeds only on a draw of 0 to 10 (11 in 99) and at least 1 s after the last bounce.
		if (m_LastCollisionTime < 1.0f || Random.Range( 0, 99 ) > 10)
			return;

		if (c.gameObject.name == "PenguinMacaroni(Clone)" || c.gameObject.name == "PenguinRockHopper(Clone)") {
			// Each matching contact point adds another half-turn.
			foreach (ContactPoint contact in c) {
				if (contact.otherCollider.gameObject.name == "PenguinMacaroni(Clone)" || contact.otherCollider.gameObject.name == "PenguinRockHopper(Clone)") {
					transform.eulerAngles = new Vector3( 0, transform.eulerAngles.y + 180, 0 );
					m_ForcedDirection = true;

					m_LastCollisionTime = 0;
				}
			}
		}
	}

	IEnumerator TipContinue( int key ) {
		if (m_TippingID != key) {
			yield break;
		}
		yield return new WaitForSeconds( 1.0f );

		// After one second the tip is abandoned if the penguin was clicked (m_Tipping cleared),
		// restarted, already falling, or replaced by a newer tip.
		if( m_MovementStopped == false || m_Tipping == false || m_MovementFalling == true || m_TippingID != key) {
			yield break;
		}

		m_MovementFalling = true;
		// Falls outward from the parent's origin: a local position of (2, y, 1) with a fall
		// distance of 0.7 gives a direction of (1.4, 0, 0.7).
		m_MoveDirection = new Vector3( gameObject.transform.localPosition.x, 0.0f, gameObject.transform.localPosition.z );
		m_MoveDirection *= m_FallDistance;

		m_CurrentMovementState = (int)MovementStates.UNKNOWN;

		if (m_FacingCamera) {
			SwitchAnimation( (int)MovementStates.FRONT_FALL );
		}
		else {
			SwitchAnimation( (int)MovementStates.BACK_FALL );
		}

		// Yaw facing away from the origin: atan2 in degrees, negated, plus 90. For example, local
		// (0, y, 1) gives 90, then -90, then 0, facing +z.
		float angle = Mathf.Atan2( transform.localPosition.z, transform.localPosition.x )*180/Mathf.PI;
		angle *= -1;
		angle += 90;
		transform.eulerAngles = new Vector3( 0, angle , 0 );

		// The penguin is reparented under an empty container at its own pose, with its rotation
		// zeroed. The Dive animation then plays relative to that container, and destroying the
		// container later removes the penguin too.
		GameObject penguinContainer = new GameObject();
		if (penguinContainer != null) {
			penguinContainer.transform.parent = transform.parent;
			penguinContainer.transform.localPosition = transform.localPosition;
			penguinContainer.transform.localRotation = transform.localRotation;
			transform.parent = penguinContainer.transform;
			transform.eulerAngles = Vector3.zero;
			animation.Play( "Dive" );
		}

		yield return new WaitForSeconds( 0.7f ); //diving time

		Vector3 splashPosition = transform.position;
		splashPosition.y = transform.position.y + m_SplashElevation;

		GameObject spawner = GameObject.Find( "PenguinSpawner" );
		if (spawner != null) {
			PenguinSpawner psc =  spawner.GetComponent<PenguinSpawner>( );
			if( psc != null ) {
				psc.RemovePenguin( gameObject );
			}
		}

		if (m_SplashPrefab != null) {
			GameObject splash = Instantiate( m_SplashPrefab, splashPosition, m_SplashPrefab.transform.localRotation ) as GameObject;
			if (m_SplashAudioPrefab != null) { Instantiate( m_SplashAudioPrefab, splashPosition, Quaternion.identity ); }
			if (splash != null) {
				splash.transform.parent = penguinContainer.transform.parent;
				splash.transform.localPosition = new Vector3( splash.transform.localPosition.x, 0, splash.transform.localPosition.z );
			}
		}
		else {
			print( "PenguinControl.TipContinue: Splash Prefab missing." );
		}


		GameObject scoreBoard = GameObject.Find( "Scoreboard" );
		if (scoreBoard != null) {
			ScoreHandler shc = scoreBoard.GetComponent<ScoreHandler>();
			if (shc != null) {
				print( "shc != null name: " + name );
				// Rock hoppers report type 0 and every other penguin type 1; each costs one life.
				if (name == "PenguinRockHopper(Clone)") {
					shc.m_PenguinTypeKilled = 0;
					shc.SendMessage( "AddLife", -1 );
				}
				else {
					shc.m_PenguinTypeKilled = 1;
					shc.SendMessage( "AddLife", -1 );
				}
			}
		}
		else {
			print( "PenguinControl.TipContinue: Score Manager missing." );
		}

		Destroy( penguinContainer );
	}

	public void PoseAnimation() {
		m_MovementFrozen = true;
		StartCoroutine("WaveToBoat");
	}

	public IEnumerator WaveToBoat() {
		// The integer range gives 1 to 4, so penguins start waving 0.1 to 0.4 s apart.
		int delay = Random.Range(1, 5);
		yield return new WaitForSeconds(delay*0.1f);
		// Wave priorities 3, 4 and 5 rise in sequence, so each step overrides the last without a
		// reset.
		SwitchAnimation( (int)MovementStates.BACK_WAVEINTRO );

		float loopTime = 5.0f;
		float clipTime = 0.5f;

		// Loop time is 5 s minus intro and outro clips of 0.5 s each, leaving 4 s.
		loopTime -= clipTime*2f;

		yield return new WaitForSeconds( clipTime );
		SwitchAnimation( (int)MovementStates.BACK_WAVELOOP );

		yield return new WaitForSeconds( loopTime );
		SwitchAnimation( (int)MovementStates.BACK_WAVEOUTRO );
	}

	public void FreezeAnimation( ) {
		// Frozen stops Update from switching walk clips, so the shiver clip stays until
		// WalkAnimation resets the state.
		m_MovementFrozen = true;
		if (m_FacingCamera) {
			SwitchAnimation( (int)MovementStates.FRONT_SHIVER );
		}
		else {
			SwitchAnimation( (int)MovementStates.BACK_SHIVER );
		}
	}

	public void	WalkAnimation() {
		m_MovementFrozen = false;
		m_MovementFalling = false;
		// Reset so walk, the lowest priority, can replace shiver, wave or jump clips.
		m_CurrentMovementState = (int)MovementStates.UNKNOWN;
		if (m_FacingCamera) {
			SwitchAnimation( (int)MovementStates.FRONT_WALK );
		}
		else {
			SwitchAnimation( (int)MovementStates.BACK_WALK );
		}
	}

	public void FaceCenter() {
		// Target at the penguin's own height, so LookAt changes only yaw.
		Vector3 target = new Vector3( 0, 0, 0 );
		target.y = transform.position.y;
		m_ForcedDirection = true;
		transform.LookAt( target );
	}

	public void FaceRight() {
		float scale = 1;
		
		Transform spriteAimer = transform.Find( "SpriteAimer" ).transform;
		if( spriteAimer != null ) {
			spriteAimer.localScale = new Vector3( scale, spriteAimer.localScale.y, spriteAimer.localScale.z );
		}
	}

	public void MovementStop() {
		m_MovementStopped = true;
		// A kinematic body without gravity holds the penguin in place while it tips.
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
	}
	
	public void MovementStart() {
		m_MovementStopped = false;
		m_ForcedDirection = true;
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
	}
	
	public void OnPenguinClicked() {
		// Clicks are ignored while frozen or already falling.
		if (m_MovementFrozen == true || m_MovementFalling == true)
			return;

		FaceCenter();

		if (m_Tipping == true) {
			// Clearing m_Tipping makes the pending TipContinue abort; the save is counted both in
			// the persisted total and in the handler's counter.
			m_LastClickRecovery = 0;
			m_Tipping = false;

			// achievements
			int penguinsSaved = 0;
			if (PlayerPrefs.HasKey( "SavedPenguins" )) {
				penguinsSaved = PlayerPrefs.GetInt( "SavedPenguins" );
			}
			penguinsSaved++;
			PlayerPrefs.SetInt( "SavedPenguins", penguinsSaved );

			GameHandler gh = GameHelper.GetGameHandlerClass();
			gh.m_PenguinsSaved++;
		}

		m_LastCollisionTime = 0;

		if (m_PenguinJumpObject != null) {
			m_PenguinJumpObject.animation.Play();
			// A chirp from a random clip plays only when this penguin's own audio source is
			// silent.
			if( audio.isPlaying == false ) {
				AudioHandler ah = GameHelper.GetAudioHandlerClass();
				ah.PlayEffectAudio( gameObject, m_ChirpAudio[ Random.Range( 0, m_ChirpAudio.Length ) ], 0.5f );
			}
		}

		if (m_MovementStopped == true) {
			MovementStart();
			// Reset so the walk clip can replace the higher-priority tip clip.
			m_CurrentMovementState = (int)MovementStates.UNKNOWN;
			if (m_FacingCamera) {
				SwitchAnimation( (int)MovementStates.FRONT_WALK );
			}
			else {
				SwitchAnimation( (int)MovementStates.BACK_WALK );
			}
		}
	}
}

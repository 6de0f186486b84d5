using UnityEngine;
using System.Collections;
using UnionAssets.FLE;
using System;


// this class contains the physical definition of the bee
// and handles its movement

public class Bee : MonoBehaviour {
	/// <summary>
	/// Static handle used by GUIClickEventReceiver to call StartGame and FlapUp; the last Bee to
	/// run Awake wins.
	/// </summary>
	public static Bee instance;							// create static instance of the bee

	public int	level2Threshold ;				// when points reach this threshold, activate LEVEL 2
	public int	level3Threshold ;				// when points reach this threshold, activate LEVEL 3
	public GameObject      FloorBlocks            ;    // refers to the Floor Blocks Root gameObject which contains some floor blocks
	public GameObject      DynamicBlocks          ;    // refers to the Dynamic Blocks Root gameObject which contains the dynamic image floor blocks
	public GameObject      MainMenuSet;                // main menu environment

	public float jumpSpeed = 8.0f;						// Height of jump (per tap)
	public float gravity = 30.0f;						// Gravity (straight down)
	private float    vSpeed;							// Admittedly misnamed, this is how fast the ball can move
	public Vector2 moveDir = new Vector2(0, 0);			// X is left/right, Y is forward/backward
	public Vector2 worldDir = new Vector2(1, 0);		// left/right world movement

	public Material[] skyMaterials;						// Sky Materials array
	private int       IDsky;							// ID of current random material
	
	// Particle Effects
	public AudioClip      PointGained;					// SFX audio clip for point gain event
	public AudioClip      Flap;							// SFX audio clip for flap event
	public ParticleSystem Explosion;					// explosion effect
	public ParticleSystem WallHit;						// wall hit effect
	public ParticleSystem PointGain;					// point gain effect
	public ParticleSystem HeightGain;					// height gain effect
	public GameObject     AtmosphericReentry;			// atmospheric reentry FX applied when exiting atmosphere at end of 3rd level
	public GameObject Trail;							

	// bee rigid bodys
    private Rigidbody bodyRigidBody   ;					// body of bee
    private Rigidbody headRigidBody   ;					// head of bee
    private Rigidbody leftWingRigidBody   ;				// lift wing
    private Rigidbody rightWingRigidBody  ;				// right wing

	// bee parts transforms
	private Transform myTransform;						// local transform

	// private rigid body of bee
	private Rigidbody _Rigidbody;           			// Dynamic rigidBody [private]

	// flags
	private bool      gameOver = true;					// start flag (is set to false if the player hits a block and restarts the game)
	private bool      moveBee = false;					// start flag (is set to true when the player hits "Get Ready" and waits for some time)
	private bool      firstPass  = true  ;				// if true, then this is the beginning of the game and first blocks are not translated so the player does not miss collisions (which are spawned when the block is translated)
	private bool      isMoving;
	
	private int			currentScore = 0;				// scores
	[HideInInspector]
	public int			adCounter = 0;					// counter for interstitial ads - cycles from 0 to 4 then resets and shows an add
	
	public GameObject		level2;						// Level2 object (tells that level happened)

	public GameObject		level3;						// Level3 object (tells that level happened)
	
	private CameraFollow cameraFollow;					// actual camera
	private Animation cameraAnimation;					// the camera animation

	void Awake(){
		instance = this;   								// get this class
		cameraFollow = Camera.main.GetComponent<CameraFollow>();
		cameraAnimation = Camera.main.GetComponent<Animation>();
		cameraAnimation.enabled = true;
		cameraFollow.enabled = false;
		
		if(!MainMenuSet.activeSelf){
			MainMenuSet.SetActive(true);    			// activate main menu environment 3D mesh
		}
		
		// cache variables
		myTransform       = transform;       							// cache transform
		_Rigidbody        = transform.rigidbody ;         				// get rigidbody data
		_Rigidbody.isKinematic = true;       							// rigidBody remains static at start

		IDsky = UnityEngine.Random.Range(0, skyMaterials.Length);		// get Sky Material ID
		GameObject skySphere     = GameObject.FindGameObjectWithTag("Sky") ;			// get sky sphere
		MeshRenderer Skymesh =  skySphere.GetComponent<MeshRenderer>();						// get sky sphere mesh
		Skymesh.material = skyMaterials[IDsky] ;										// assign Sky Sphere Material

		firstPass  = true  ;

		// check for on/off of particle systems
		if(!PointGain.gameObject.activeSelf){
			PointGain.gameObject.SetActive(true);     
		}
		if(!HeightGain.gameObject.activeSelf){
			HeightGain.gameObject.SetActive(true);     
		}

		// clear particle systems
		PointGain.Clear();
		HeightGain.Clear();
		WallHit.Clear();
		Explosion.Clear();
		AtmosphericReentry.SetActive(false);							// hide atmospheric reentry postfx
		
		// The round counter is stored in PlayerPrefs, so it survives the scene reload done by
		// Retry; reaching 5 at load queues an ad and resets the count.
		adCounter = PlayerPrefs.GetInt("adCount", 0);
		if(adCounter >= 5){ShowMeAnAdd(); adCounter = 0; PlayerPrefs.SetInt("adCount", adCounter);}
	}

	void FixedUpdate(){
		// enable or disable trail particle effect
		if(moveBee){Trail.SetActive(true);}
		else{Trail.SetActive(false);}

		// Writes back the same Euler angles every physics step, so any rotation picked up this
		// step stays as it is.
		myTransform.eulerAngles = new Vector3(myTransform.eulerAngles.x, myTransform.eulerAngles.y, myTransform.eulerAngles.z);   // stop turning 3D bee

		// if START
		if(moveBee){
			// translate all floor blocks and moving blocks
			FloorBlocks.transform.Translate(Vector3.left * worldDir.x * Time.deltaTime, Space.World);	// floor blocks
			DynamicBlocks.transform.Translate(Vector3.left * worldDir.x * Time.deltaTime, Space.World);	// moving blocks


			// Velocity is overwritten with moveDir whenever its Y differs, so collisions cannot
			// add speed; only vSpeed drives vertical motion.
			if(_Rigidbody.velocity.y != moveDir.y){_Rigidbody.velocity = moveDir;}	// avoid bee acceleration by inertia when moving world is on in X
		}
		
		// gravity and movement
		if(!_Rigidbody.isKinematic){
			// Gravity only builds up once StartGame has made the rigidbody non-kinematic, e.g. 30
			// * 0.02 = 0.6 lost per step.
			vSpeed -= gravity * Time.deltaTime;
		}	
		
		if(moveBee){
			// When stopped, moveDir.y is held at 0 so a later restart does not inherit the fall
			// speed.
			if(moveDir.y != vSpeed){moveDir.y = vSpeed;}
		}else if(moveDir.y != 0){moveDir.y = 0;}
	}

	void OnTriggerEnter (Collider other) {
		// Every trigger, including sky and block recycling, is ignored once the bee has stopped.
		if(moveBee){
			if(other.CompareTag("Wall")){
				StartWallHitFX();
				
				// set bee to stop
				moveBee = false;
				moveDir.x = 0;
				moveDir.y = 0;
				
				Death();
			}

			if(other.CompareTag("Floor")){			
				StartExplosionFX();					// play explosion effect on death
				
				// set bee to stop
				moveBee = false;
				moveDir.x = 0;
				moveDir.y = 0;

				Death();
			}
			
			// Each gap counts once per trigger entry; the level banners show only on the exact
			// threshold score.
			if(other.CompareTag("Pass") && moveBee){
				// set plus one point
				currentScore ++;
				GUIManager.instance.setScore(currentScore);

				audio.PlayOneShot(PointGained);			// play sfx on point gained

				StartPointGainFX();						// play point gain effect

				if(currentScore == level2Threshold){	// if bee hits 2nd threshold, show Level 2
					level2.SetActive(true);		
				}
				
				if(currentScore == level3Threshold){	// if bee hits 3rd threshold, show Level 3 - EXIT ATMOSPHERE !!!
					level3.SetActive(true);	
				}
			}

				// World Texture generation for the sky
				if(other.CompareTag("World0")){
					GameObject W1 = GameObject.FindGameObjectWithTag("World1");				// find next sky platform
					W1.transform.position = new Vector3(W1.transform.position.x + 30f, 0f, 0f) ;
				}
				
				if(other.CompareTag("World1")){
					GameObject W2 = GameObject.FindGameObjectWithTag("World2");				// find next sky platform
					W2.transform.position = new Vector3(W2.transform.position.x + 30f, 0f, 0f) ;
				}
				
				if(other.CompareTag("World2")){
					GameObject W0 = GameObject.FindGameObjectWithTag("World0");				// find next sky platform
					W0.transform.position = new Vector3(W0.transform.position.x + 30f, 0f, 0f) ;
				}
			
			// generation of moving blocks
			if(other.CompareTag("Block0")){
				// The first Block0 contact only clears firstPass, so the blocks already in the
				// scene are not moved before the player meets them.
				if(!firstPass){
					// DESTROY AND REGENERATE Block 2
					GameObject next = GameObject.FindGameObjectWithTag("Block2");				// find next block coll
					next.transform.position = new Vector3(next.transform.position.x + 30f, 0f, 0f) ;
					BlockGeneration BG3 = next.GetComponent<BlockGeneration>();
					BG3.setNewPosition();

					// set level block frequency
					if(currentScore > level2Threshold && currentScore < level3Threshold){
						BG3.LevelSetting(Level.Two);
					}
					if(currentScore > level3Threshold){
						BG3.LevelSetting(Level.Three);
					}
				}
				
				if(firstPass){
					firstPass = false;
				}
			}
			
			// Blocks rotate in the order Block0, Block1, Block2; touching one pushes the block
			// before it 30 units ahead and picks a new random height.
			if(other.CompareTag("Block1")){
				// DESTROY AND REGENERATE Block 0
				GameObject next = GameObject.FindGameObjectWithTag("Block0");				// find next block coll
				next.transform.position = new Vector3(next.transform.position.x + 30f, 0f, 0f) ;
				BlockGeneration BG1 = next.GetComponent<BlockGeneration>();
				BG1.setNewPosition();
				
				// set level block frequency
				if(currentScore > level2Threshold && currentScore < level3Threshold){
					BG1.LevelSetting(Level.Two);
				}
				if(currentScore > level3Threshold){
					BG1.LevelSetting(Level.Three);
				}
			}
			
			if(other.CompareTag("Block2")){
				// DESTROY AND REGENERATE Block 1
				GameObject next = GameObject.FindGameObjectWithTag("Block1");				// find next block coll
				next.transform.position = new Vector3(next.transform.position.x + 30f, 0f, 0f) ;
				BlockGeneration BG2 = next.GetComponent<BlockGeneration>();
				BG2.setNewPosition();

				// set level block frequency
				if(currentScore > level2Threshold && currentScore < level3Threshold){
					BG2.LevelSetting(Level.Two);
				}
				if(currentScore > level3Threshold){
					BG2.LevelSetting(Level.Three);
				}

			}
		}
	}

	/// <summary>
	/// Taps count only after Start has cleared gameOver and before the end screen sets it again.
	/// </summary>
	public void FlapUp(){
		if(!gameOver){
			vSpeed = jumpSpeed;              // move UP by jumpSpeed Amount
			audio.PlayOneShot(Flap);		 // play on flip
		}
	}

	/// <summary>
	/// Parts get physics only on first death; the null checks stop a second call from stacking more
	/// Rigidbody and BoxCollider components.
	/// </summary>
	public void Death(){ // add rigid bodies and colliders to the bee parts so they fall apart physically
		StartExplosionFX();					// play explosion effect on death
		
		// set bee to stop
		moveBee = false;
		moveDir.x = 0;
		moveDir.y = 0;

		StartCoroutine(PauseLevelAfterTime(2));

		
		// get rigid body
		GameObject body = GameObject.FindGameObjectWithTag("body");

		GameObject head = GameObject.FindGameObjectWithTag("head");
		
		GameObject leftWing = GameObject.FindGameObjectWithTag("left_wing");

		GameObject rightWing = GameObject.FindGameObjectWithTag("right_wing");
		
		if(bodyRigidBody == null){
			bodyRigidBody = body.AddComponent<Rigidbody>();
			bodyRigidBody.mass = 3;            			// create body rigid body and set body mass
			body.AddComponent<BoxCollider>();
		}

		if(headRigidBody == null){
			headRigidBody = head.AddComponent<Rigidbody>();
			headRigidBody.mass = 1;            			// create head rigid body and set head mass
			head.AddComponent<BoxCollider>();
		}

		if(leftWingRigidBody == null){
			leftWingRigidBody = leftWing.AddComponent<Rigidbody>();
			leftWingRigidBody.mass = 2;           		 // create left wing rigid body and set left wing mass
			leftWing.AddComponent<BoxCollider>();
		}

		if(rightWingRigidBody == null){
			rightWingRigidBody = rightWing.AddComponent<Rigidbody>();
			rightWingRigidBody.mass = 2;      			// create right wing rigid body and set right wing mass
			rightWing.AddComponent<BoxCollider>();
		}
	}

	private void StartExplosionFX(){
		// check for on/off of particle effects game objects
		if(!Explosion.gameObject.activeSelf){
			Explosion.gameObject.SetActive(true);     
		}
		// play explosion
		Explosion.Clear();
		Explosion.Play();
	}
	
	private void StartWallHitFX(){
		// check for on/off of particle effects game objects
		if(!WallHit.gameObject.activeSelf){
			WallHit.gameObject.SetActive(true);     
		}
		// play wall hit
		WallHit.Clear();
		WallHit.Play();
	}
	
	private void StartPointGainFX(){			// access to point gain particle systems on demand
		PointGain.Emit(50);
	}

	private void StartHeightGainFX(){			// access to height gain particle systems on demand
		HeightGain.Emit(10);
	}

	public void StartGame(){
		cameraAnimation.enabled = false;
		cameraFollow.enabled = true;
		moveBee = true;
		_Rigidbody.isKinematic = false; // start falling 
		MainMenuSet.SetActive(false);    // deactivate main menu environment 3D mesh
	}

	/// <summary>
	/// The end screen appears 2 seconds after a hit so the break-apart effect can be seen first.
	/// </summary>
	IEnumerator PauseLevelAfterTime(float delay){
		yield return new WaitForSeconds(delay);
		// count rounds for interstitial add
		
		adCounter = PlayerPrefs.GetInt("adCount", 0);
		adCounter ++;
		PlayerPrefs.SetInt("adCount", adCounter);
		
		// The bitwise OR evaluates both sides: an ad is queued on the fifth round or on any round
		// scoring 20 or more, and the count then resets.
		if(adCounter >= 5 | currentScore >= 20){ShowMeAnAdd(); adCounter = 0; PlayerPrefs.SetInt("adCount", adCounter);}


		gameOver = true;
		GUIManager.instance.showGUI(GUIState.EndGame) ;

		// With no saved best, GetInt returns 0, so only a score above 0 gets saved.
		if(currentScore > PlayerPrefs.GetInt("Best")){
			PlayerPrefs.SetInt("Best", currentScore);
		}

		GUIManager.instance.setEndScore(currentScore);
		GUIManager.instance.setBestScore(PlayerPrefs.GetInt("Best"));
	}

	public void setGameOver(bool GO){
		gameOver = GO;                            // set GAMEOVER = FALSE ON RESTART
	}

	public void disableLevelTexts(int level){
		if(level == 2){
			level2.SetActive(false);
		}
		if(level == 3){
			level3.SetActive(false);
		}
	}
	
	/// <summary>
	/// Only flags the ad; GUIManager.OnGUI shows it when the ad is ready and ads are active.
	/// </summary>
	public void ShowMeAnAdd(){
		GUIManager.instance.AllowAdShow(true);
	}
}

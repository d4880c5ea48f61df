/*
 * Runs one beach volleyball match from the ball's own GameObject: it reads mouse or touch input,
 * turns taps and swipes into impulses on the ball, predicts where each shot lands, and awards
 * points when the ball enters tagged trigger volumes. The integer gameState picks the branch
 * Update runs: 0 is the player's serve, 1 is the ball in flight while the player steers with an
 * on-screen stick, 2 is the player's jump-and-swipe return after a block, 3 is the tutorial steps,
 * and 5 leaves all input idle. ResetServeBall and ResetServeBallOpp set up each rally, and
 * ReturnBall works out the opponent's shot. When isHitable is true in state 1, BlockBall pops the
 * ball up and hands control to state 2. OnTriggerEnter scores each rally once, guarded by
 * scoreOnce, and calls WinText when a side has at least scoreMax points and a two-point lead. The
 * tutorial walks through tutNumb using Click_NextTut, Update, the trigger handler and
 * CheckMoveTut, which all share the same flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start takes _ballTrans and _ballRB from this component's own GameObject, so this script must sit
/// on the ball, and OnTriggerEnter fires for the ball's contacts.
/// </summary>
public class playerInput : MonoBehaviour {

	/// <summary>
	/// Values used here are 0 (player serve), 1 (ball in play and stick movement), 2 (return after
	/// a block), 3 (tutorial) and 5 (no input). Any other value makes Update do nothing.
	/// </summary>
	public int gameState;
	private Transform _ballTrans;
	private Rigidbody _ballRB;
	public Transform _playerViewTrans,_playerTrans,_oppTrans;
	public Animator _playerAnim;
	private Animator _oppAnim;
	public Rigidbody _playerRB;
	public Transform servePos;
	/// <summary>
	/// serveForce scales the serve swipe impulse and the spin torque. serveSide is the player's x
	/// at a serve, and both reset methods flip its sign. jumpMult is the upward impulse in
	/// PlayerJump.
	/// </summary>
	private float serveForce = 8f,serveSide=10f,jumpMult = 18f;
	/// <summary>
	/// hasReturned decides who gets the point on a "fail" trigger. It is false until ReturnBall
	/// runs and true afterwards. isHitable switches state 1 from stick movement to an automatic
	/// block.
	/// </summary>
	public bool isServeReady,hasReturned,isHitable;
	/// <summary>
	/// isOppServe sends ReturnBall into its serve branch. hasHit tells OnTriggerEnter whether a
	/// "score_opp" touch should count as a point.
	/// </summary>
	private bool hasJumped,isOppServe,hasHit,isOppMoving,isPositioning;
	/// <summary>
	/// scoreOnce is set on the first scoring trigger of a rally, so later triggers are ignored
	/// until a reset clears it.
	/// </summary>
	private bool isAce,isCrouching,scoreOnce,isPause;
	/// <summary>
	/// A win needs at least scoreMax points and a lead of two. For example, 10-9 keeps playing and
	/// 11-9 ends the match.
	/// </summary>
	private int score,oppScore,scoreMax = 10;
	public Text scoreText,scoreNames,scoreText_AI,scoreNames_AI;
	/// <summary>
	/// Every landing prediction uses g. It matches the magnitude of Unity's default gravity, so the
	/// predictions agree with the simulated flight only if the project keeps that default.
	/// </summary>
	private float g = 9.81f;
	/// <summary>
	/// These are the original y positions of the banner texts. The tweens slide the texts sideways
	/// and reuse these heights so the texts do not drift vertically.
	/// </summary>
	private float textHeight,textHeight1,textHeight2,textHeight3;

	/// <summary>
	/// startTap and endTap are screen positions at press and release. Only the normalised direction
	/// between them shapes a shot.
	/// </summary>
	private Vector3 startTap,endTap,tapDiff,hitVector,returnVector;
	/// <summary>
	/// These are scratch values for the trajectory maths. xPos and zPos are the outputs of
	/// CalculateLanding and are read straight after each call.
	/// </summary>
	private float v0y,v0x,v0z,t,h,t2,zPos,xPos;
	private Vector3 oppPos;
	private float oppMoveTime;
	public Transform _ballViewTrans;
	private float xForce,yForce,zForce;
	private Vector3 oppForce,playerForce;
	private bool isClick,hasServed;
	public lookAtScript view4;

	//new player control
	private float scrW,scrH;
	private Vector3 moveVector;
	private float speedSens;
	/// <summary>
	/// _stickPar is the stick base, placed where the touch goes down. _stickTrans is the knob,
	/// moved inside it by the drag.
	/// </summary>
	public Transform _stickTrans,_stickPar;
	private Vector3 stickPos;
	/// <summary>
	/// stickMove is the largest knob offset in pixels, set to a sixteenth of half the screen width.
	/// stickFix is the width/height ratio.
	/// </summary>
	private float stickMove,stickFix;
	public Text gameText;
	private string scoreString;

	//INTERNALS
	private int tutNumb;
	public Text tutText;
	public GameObject[] nonTutObs; //TUT inactive
	public Transform tutHand;
	private bool isTapping;
	private bool tutOnce;
	public GameObject tutScoreOppOb,tutScoreOb,tutBut,tutServe1,tutServe2,tutServe3,tutServe4,tutServe5;
	/// <summary>
	/// Set in Start to three quarters of the screen width and height. In the tutorial, a tap above
	/// this y and either left of scrW/4 or right of this x is ignored, which keeps the two top
	/// corners for buttons.
	/// </summary>
	private Vector2 tutButPos;
	public AudioSource _beachSounds;
	public Transform _landSpotTrans;
	/// <summary>
	/// CalculateLanding sets this to the predicted flight time. ReturnBall uses it when tweening
	/// the landing marker's scale.
	/// </summary>
	private float landTime;

	//MANAGER
	private managerScript _manager;
	public GameObject scoreOb;

	//OPPONENTS
	public GameObject[] opponents;

	/// <summary>
	/// Indexes all five parallel opponent arrays, so it must be between 0 and 4.
	/// </summary>
	private int oppNumb;
	private float[] oppSpeeds = {8f,9f,10f,12f,14f};
	/// <summary>
	/// CalculateHitVector uses these as the apex height of the opponent's shot. Lower values later
	/// in the list give flatter, quicker arcs.
	/// </summary>
	private float[] oppReturns = {16f,15f,14f,13f,12f};
	/// <summary>
	/// This is the half-width of the random x spread that ReturnBall adds around the opponent's
	/// serve target.
	/// </summary>
	private float[] oppServes = {5f,6f,7f,8f,9f};
	private string[] oppNames = {"AKI","NUBIA","JOHNSON","JASMINE","VLAD!"};
	private string[] oppTexts = {"JAPAN\nLOW\nSLOW","EGYPT\nMEDIUM\nSLOW","USA\nHIGH\nMEDIUM","AUSTRALIA\nVERY HIGH\nFAST","EUROPE\nMEGA\nSPEEDY"};
	private float oppSpeed,oppReturn,oppServe;
	public string oppName,oppText;

	/// <summary>
	/// While play runs, pausePos equals pauseButPos, set to seven eighths of the width and height.
	/// A touch is then ignored only when both its x and y are past that point, which is the
	/// top-right corner. Pausing sets pausePos to (0,0), so the same test rejects almost every
	/// touch.
	/// </summary>
	private Vector2 pauseButPos,pausePos;

	//OPTIONS
	public GameObject pauseScreen,soundOff;
	public GameObject[] pauseGames;
	public Material playerSkin;
	public Image guiSkinCol;
	public Text[] winTexts;
	public Slider slideVal;

	void Start () {

		//GRAB TEXT HEIGHTS
		textHeight = gameText.gameObject.transform.localPosition.y;
		textHeight1 = winTexts[0].gameObject.transform.localPosition.y;
		textHeight2 = winTexts[1].gameObject.transform.localPosition.y;
		textHeight3 = winTexts[2].gameObject.transform.localPosition.y;

		// The manager instance must already exist. Start reads its skin, speed, mode, opponent and
		// sound settings straight away.
		_manager = managerScript.instance;

		//playerSkin
		playerSkin.color = _manager.skinTones[_manager.skinChoice];

		//speedSens
		speedSens = _manager.speedChoice;
		slideVal.value = speedSens;

		//guiSkinCol
		if(_manager.skinChoice>0)
			guiSkinCol.color = _manager.skinTones[_manager.skinChoice];
		else //ZERO CHOICE
			guiSkinCol.color = new Color32(233,219,198,255);
		
		// The tutorial always uses opponent 0 and hides it. Tournament mode takes the index from
		// matchNumber, and free play from OpponentNumber.
		if(_manager.isTut){
			
			//TUT OPPS
			oppNumb = 0;
			_oppTrans.gameObject.SetActive(false);
			tutText.transform.parent.gameObject.SetActive(true);
		}else if(_manager.isTourn){
			//TOUR OPPS
			oppNumb = _manager.matchNumber;
		}else{
			//FREE PLAY
			oppNumb = _manager.OpponentNumber;
		}

		//TURN OFF NON-TUT OBS
		if(!_manager.isTut){
			//TURN ON OPP
			opponents[oppNumb].SetActive(true);
		}else{
			foreach (GameObject nonTutOb in nonTutObs) {
				nonTutOb.SetActive(false);
			}
		}

		// In the tutorial, opponents[0] stays inactive here, but its Animator is still cached for
		// later steps.
		_oppAnim= opponents[oppNumb].GetComponent<Animator> ();

		//SET OPP DETAILS
		oppSpeed = oppSpeeds[oppNumb]; 
		oppReturn = oppReturns[oppNumb];
		oppServe = oppServes[oppNumb];
		oppName = oppNames[oppNumb];
		oppText = oppTexts[oppNumb];

		//NAMES
		scoreNames.text = "PLAYER";
		scoreNames_AI.text = oppName;

		//TAP INIT
		scrW = Screen.width/2f;
		scrH = Screen.height/2f;
		pauseButPos = new Vector2(Screen.width-scrW/4,Screen.height-scrH/4);
		pausePos = pauseButPos;
		tutButPos = new Vector2(Screen.width-scrW/2,Screen.height-scrH/2);

		//MOVE INIT
		stickMove = scrW/16;
		stickFix = (float)Screen.width/Screen.height;

		_ballTrans = gameObject.transform;
		_ballRB = gameObject.GetComponent<Rigidbody>();
		// ResetServeBall sets gameState to 0 and, outside the tutorial, flips serveSide so the
		// first serve is taken from x -10. The next line then sets gameState to 5, so Update's
		// branches stay idle until gameState is changed.
		ResetServeBall();
		gameState = 5;

		//SOUND ON/OFF
		if(_manager.isSoundOn){
			soundOff.SetActive(false);
			//TURN ON MUSIC
			_beachSounds.Play();
		}else{
			soundOff.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// After a block, this eases the player each frame toward a point 3 units behind the ball
		// in z, at a rate of ten times deltaTime.
		if(isPositioning)
			_playerTrans.position = Vector3.Lerp(_playerTrans.position,new Vector3(_ballTrans.position.x,_playerTrans.position.y,_ballTrans.position.z-3),Time.deltaTime*10);

		// The serve happens in three frames' worth of stages: a release tosses the ball, isClick
		// starts the crouch-and-jump coroutine, and once hasJumped is set, a press followed by a
		// release swings.
		if(gameState==0){ //serve
			if(!hasServed){
				if(!hasJumped){
					if(!isCrouching){

						if(Input.GetMouseButtonUp(0)){
							// This rejects releases in the pause-button corner, as described at
							// pausePos.
							if(Input.mousePosition.x<=pausePos.x || Input.mousePosition.y<=pausePos.y){

								
								//ANIMIATION
								_playerAnim.SetTrigger("toss");

								//BALL UPWARD
								_ballRB.AddForce(0,12,0,ForceMode.Impulse);
								//SPIN
								_ballRB.AddTorque(new Vector3(0,serveForce,0));

								// The ball hangs without gravity after a reset. The toss impulse
								// of 12 up and this gravity switch start its flight together.
								_ballRB.useGravity = true;

								//START PLAY CLICKS
								isClick = true;

								view4.enabled = true;
							}
						}

						// isClick was set by the toss earlier in this same frame, so the jump
						// starts at once. PlayerJump sets isCrouching, which stops a second toss.
						if(isClick){
							StartCoroutine(PlayerJump());
							isClick = false;
						}
					}
				}else{
					//SERVE LOGIC HERE
					if(Input.GetMouseButtonDown(0)){
						// The swipe starts only at a press made while airborne. A press made
						// before the jump does not count.
						startTap = Input.mousePosition;
						isClick = true;
					}
					if(isClick){
						if(Input.GetMouseButtonUp(0)){
							//SWING
							//HIT BALL
							endTap = Input.mousePosition;
							_playerAnim.SetTrigger("serve");
							_manager.MakeHitSound();
							//SAVE GRAVITY AND VELOCITY!!!
							_ballRB.useGravity = false;
							// Motion from the toss is cleared first, so the serve depends only on
							// the swipe impulse.
							_ballRB.velocity = Vector3.zero;
							_ballRB.angularVelocity = Vector3.zero;
							//SET VELOCITY HERE!!!
							//ENDTAP is also used for opponent landing angle
							tapDiff = Vector3.Normalize(endTap-startTap);
							// CalculateLanding receives the impulse as if it were a velocity,
							// which holds only for a ball mass of 1.
							if(tapDiff.y>=0)
								hitVector = new Vector3(tapDiff.x*2,tapDiff.y/1.5f,tapDiff.y*2);
							else
								hitVector = new Vector3(tapDiff.x*2,0,tapDiff.y*-4);
							_ballRB.AddForce(hitVector*serveForce,ForceMode.Impulse);
							//SPIN
							_ballRB.AddTorque(new Vector3(hitVector.x,serveForce,hitVector.z));

							//HIT CALCS
							CalculateLanding(hitVector*serveForce);
							//RUN TO HIT
							oppPos = new Vector3(xPos+1,6,zPos);
							// A serve uses a fixed run speed of 15, while returns use oppSpeed.
							// The opponent runs only if the predicted landing is inside z 21 to 45
							// and x -20 to 20, it is not already moving, and it is active.
							oppMoveTime = Vector3.Magnitude(_oppTrans.position-oppPos)/15;
							//RUN TO HIT
							if(zPos>21 && zPos<45 && xPos<20 && xPos>-20 && !isOppMoving && _oppTrans.gameObject.activeSelf)
								StartCoroutine(OppMove(oppMoveTime,oppPos));
							//MISCS
							hasServed = true;
							// Gravity is switched back on here, after the impulse and the
							// prediction, which were both worked out with the ball held still.
							_ballRB.useGravity = true;
							isClick = false;
							gameState = 1; //BALL HIT STATE
							_ballViewTrans.localPositionTo(1,new Vector3(0,-10,0));

							hasHit = true;
							// isAce stays true until ReturnBall clears it. A point scored before
							// any opponent touch therefore shows "ACE!" unless match point takes
							// priority.
							isAce = true;
						}
					}
				}
			}
		}else if(gameState==1){ //HIT BALL!
			// isTapping stops the hint coroutine from being restarted on every frame of tutorial
			// step 7.
			if(_manager.isTut && tutNumb == 7 && !isTapping){
				StartCoroutine(StartTapping(3));
			}
			
			// Until isHitable is set, state 1 is pure movement: a press anchors the stick, a hold
			// steers, and a release hides the stick.
			if(!isHitable){
				if(Input.GetMouseButtonDown(0)){

					if(Input.mousePosition.x<=pausePos.x || Input.mousePosition.y<=pausePos.y){

						if(_manager.isTut && tutNumb == 7){
							//STEP 4
							tutServe4.SetActive(true);
							tutHand.gameObject.SetActive(false);
							tutNumb++;
							tutText.text = "MOVE through the green shaded area";
						}

						_stickPar.gameObject.SetActive(true);
						stickPos = Input.mousePosition;
						_stickPar.position = new Vector3(stickPos.x,stickPos.y,0);
					}
				}

				if(Input.GetMouseButton(0)){
					if(Input.mousePosition.x<=pausePos.x || Input.mousePosition.y<=pausePos.y){
						// Offset from the anchor is scaled by half the screen width and height,
						// so the same drag moves the same wherever the stick is anchored.
						// stickFix stretches x by the aspect ratio.
						moveVector = new Vector3(stickFix*((Input.mousePosition.x-stickPos.x)/scrW),0,(Input.mousePosition.y-stickPos.y)/scrH);
						// Example at 1920x1080: a drag of 480 pixels right gives moveVector.x of
						// 1.78 × 480 / 960, about 0.89. The knob moves about 53 pixels, within the
						// 60-pixel limit.
						_stickTrans.localPosition = new Vector3(moveVector.x,moveVector.z,0)*stickMove;
						// The force below is clamped to 30 but the knob is clamped to stickMove,
						// so the knob's travel and the push are limited separately.
						_stickTrans.localPosition = Vector3.ClampMagnitude(_stickTrans.localPosition,stickMove);

						//MOVE!
						if(_playerTrans.position.x<=30 && _playerTrans.position.x >=-30 && _playerTrans.position.z >=-17.5f && _playerTrans.position.z <= 17.5f)
							_playerRB.AddForce(Vector3.ClampMagnitude(moveVector * speedSens * 30,30));
						else{
							// Outside the box x -30 to 30, z -17.5 to 17.5, force is refused,
							// velocity is zeroed, and each frame moves a deltaTime fraction of the
							// way back toward x ±25 or z ±15.
							_playerRB.velocity = Vector3.zero;
							if(_playerTrans.position.x>30)
								_playerTrans.position = Vector3.Lerp(_playerTrans.position,new Vector3(25,_playerTrans.position.y,_playerTrans.position.z),Time.deltaTime);
							else if(_playerTrans.position.x<-30)
								_playerTrans.position = Vector3.Lerp(_playerTrans.position,new Vector3(-25,_playerTrans.position.y,_playerTrans.position.z),Time.deltaTime);

							if(_playerTrans.position.z > 17.5f)
								_playerTrans.position = Vector3.Lerp(_playerTrans.position,new Vector3(_playerTrans.position.x,_playerTrans.position.y,15),Time.deltaTime);
							else if(_playerTrans.position.z < -17.5f)
								_playerTrans.position = Vector3.Lerp(_playerTrans.position,new Vector3(_playerTrans.position.x,_playerTrans.position.y,-15),Time.deltaTime);
						}
					}
				}

				if(Input.GetMouseButtonUp(0))
					_stickPar.gameObject.SetActive(false);
			}else{
				//PLAYER STOP MOVE
				_playerRB.velocity = Vector3.zero;
				// isPositioning makes the player glide under the ball, through the first lines of
				// Update, for as long as it stays set.
				isPositioning = true;

				// BlockBall sets gameState to 2, so this branch runs once per contact.
				BlockBall();
				// BlockBall clears isClick, so setting it again afterwards is what lets state 2
				// start PlayerJump on the next frame.
				isClick = true;
				_stickPar.gameObject.SetActive(false);
				hasHit = true;
			}
		}else if(gameState == 2){ //WITHER SERVE OR RESPONSE
			if(!hasServed){
				if(!hasJumped){
					//Wait and give ball 0.55seconds to time right jump
					if(isClick && !isCrouching){
						StartCoroutine(PlayerJump());
						isClick = false;
					}
				}else{
					//UP IN AIR
					//SERVE LOGIC HERE
					if(Input.GetMouseButtonDown(0)){
						startTap = Input.mousePosition;
						isClick = true;
						// The glide toward the ball stops once the swing swipe begins, so the
						// player stays in place for the hit.
						isPositioning = false;
					}
					if(isClick){
						if(Input.GetMouseButtonUp(0)){
							//SWING
							//HIT BALL
							endTap = Input.mousePosition;
							_playerAnim.SetTrigger("serve");
							_manager.MakeHitSound();
							//SAVE GRAVITY AND VELOCITY!!!
							_ballRB.useGravity = false;
							_ballRB.velocity = Vector3.zero;
							_ballRB.angularVelocity = Vector3.zero;

							//HIT BALL!
							//SET VELOCITY HERE!!!
							//ENDTAP is also used for opponent landing angle
							tapDiff = Vector3.Normalize(endTap-startTap);
							// For a return, hitVector is not an impulse. CalculateShotVector reads
							// y as a signed rise and z as a target depth, and it uses x as the
							// sideways speed directly.
							if(tapDiff.y>=0)
								hitVector = new Vector3(tapDiff.x*16,tapDiff.y*1.5f,25+tapDiff.y*20);
							else
								hitVector = new Vector3(tapDiff.x*16,tapDiff.y*0.25f,30+-tapDiff.y*20);
							// Example with the ball at (0,16,0): an upward swipe (0,1) gives (0,
							// 1.5, 45). That yields a y speed of 5.42 and a flight time of 0.55 +
							// 1.89 = 2.44 seconds, so the z speed is 18.4. A downward swipe (0,-1)
							// gives (0, -0.25, 50). That yields a y speed of -2.2 and a time of
							// 1.79 seconds, so the z speed is 27.9.
							CalculateShotVector(hitVector);
							_ballRB.AddForce(playerForce,ForceMode.Impulse);
							//SPIN
							_ballRB.AddTorque(new Vector3(hitVector.x,serveForce,hitVector.z));

							//HIT CALCS
							CalculateLanding(playerForce);
							//RUN TO HIT
							oppPos = new Vector3(xPos+1,6,zPos);
							oppMoveTime = Vector3.Magnitude(_oppTrans.position-oppPos)/oppSpeed;
							if(zPos>21 && zPos<45 && xPos<20 && xPos>-20 && !isOppMoving && _oppTrans.gameObject.activeSelf)
								StartCoroutine(OppMove(oppMoveTime,oppPos));
							//MISCS
							hasServed = true;
							_ballRB.useGravity = true;
							isClick = false;
							// Clearing isHitable sends state 1 back to stick movement while the
							// opponent plays the ball.
							isHitable = false;
							gameState = 1; //BALL HIT STATE
						}
					}
				}
			}
		}else if(gameState==3){ //TUTORIAL
			// Step 2 is the first toss. Releases in the two top corners are ignored, and nothing
			// checks the swipe direction.
			if(tutNumb==2){ //tap up toss area
				//TAP SHOW
				if(!isTapping)
					StartCoroutine(StartTapping(0));
				if(!isCrouching){

					if(!isClick){
						// Once isClick is set, the next frame takes the else branch, which starts
						// the jump and moves to step 3.
						if(Input.GetMouseButtonUp(0) && !(Input.mousePosition.y>tutButPos.y && Input.mousePosition.x<scrW/4) && !(Input.mousePosition.y>tutButPos.y && Input.mousePosition.x>tutButPos.x)){
							tutHand.gameObject.SetActive(true);
							//ANIMIATION
							_playerAnim.SetTrigger("toss");

							//BALL UPWARD
							_ballRB.AddForce(0,12,0,ForceMode.Impulse);
							//SPIN
							_ballRB.AddTorque(new Vector3(0,serveForce,0));

							_ballRB.useGravity = true;

							//START PLAY CLICKS
							isClick = true;

							view4.enabled = true;

							tutHand.gameObject.SetActive(false);
						}
					}else if(isClick){
						StartCoroutine(PlayerJump());
						isClick = false;
						tutNumb++;
					}
				}
			}else if(tutNumb == 3){ //JUMP TEXT

				//MAKE BALL/PLAYER NOT MOVE!!!
				//TEXTLOGIC - remove toss text and give serve text
				if(_playerTrans.position.y>14 && !tutBut.activeSelf && !isClick){
					// When the player rises above y 14, the ball and the player are both frozen in
					// the air until the swipe. tutBut being active or isClick being set stops the
					// freeze from repeating after the swipe.
					tutText.text = "You jump automatically after a toss or block, when in the air hit the ball by SWIPING down";
					_ballRB.useGravity = false;
					_ballRB.velocity = Vector3.zero;
					_ballRB.angularVelocity = Vector3.zero;
					_playerRB.useGravity = false;
					_playerRB.velocity = Vector3.zero;
					if(!isTapping){
						tutHand.gameObject.SetActive(true);
						StartCoroutine(StartTapping(4));
					}
				}

				// A press counts only at the frozen height, so taps made while still rising do
				// nothing.
				if(Input.GetMouseButtonDown(0) && _playerTrans.position.y>=14){
					if(!(Input.mousePosition.y>tutButPos.y && Input.mousePosition.x<scrW/4)){
					if(!(Input.mousePosition.y>tutButPos.y && Input.mousePosition.x>tutButPos.x)){
						tutHand.gameObject.SetActive(false);
						startTap = Input.mousePosition;
						isClick = true;
					}
					}
				}
				if(isClick){
					// No velocity reset is needed here because both bodies are already frozen.
					// Gravity is restored on both after the impulse.
					if(Input.GetMouseButtonUp(0) && !(Input.mousePosition.y>tutButPos.y && Input.mousePosition.x<scrW/4) && !(Input.mousePosition.y>tutButPos.y && Input.mousePosition.x>tutButPos.x)){
						tutText.text = "Nice!";

						//SWING
						//HIT BALL
						endTap = Input.mousePosition;
						_playerAnim.SetTrigger("serve");
						_manager.MakeHitSound();

						//HIT BALL!
						//SET VELOCITY HERE!!!
						//ENDTAP is also used for opponent landing angle
						tapDiff = Vector3.Normalize(endTap-startTap);
						if(tapDiff.y>=0)
							hitVector = new Vector3(tapDiff.x*2,tapDiff.y/1.5f,tapDiff.y*2);
						else
							hitVector = new Vector3(tapDiff.x*2,0,tapDiff.y*-4);
						_ballRB.AddForce(hitVector*serveForce,ForceMode.Impulse);
						//SPIN
						_ballRB.AddTorque(new Vector3(hitVector.x,serveForce,hitVector.z));

						//MISCS
						hasServed = true;
						_ballRB.useGravity = true;
						_playerRB.useGravity = true;
						isClick = false;

						_ballViewTrans.localPositionTo(1,new Vector3(0,-10,0));

						// Showing the button hands progress back to Click_NextTut, which moves
						// from step 3 to step 4.
						tutBut.SetActive(true);
					}
				}
				
			}else if(tutNumb == 5){ //SERVE WITH TOSS TEXT!!! after toss

				// Step 5 repeats the state 0 serve without a landing prediction or an opponent
				// run. gameState stays 3, and OnTriggerEnter judges the result through the "tut"
				// triggers.
				if(!hasServed){
					if(!hasJumped){
						if(!isCrouching){

							if(Input.GetMouseButtonUp(0)){
								if(!(Input.mousePosition.y>tutButPos.y && Input.mousePosition.x<scrW/4) && !(Input.mousePosition.y>tutButPos.y && Input.mousePosition.x>tutButPos.x)){

									//ANIMIATION
									_playerAnim.SetTrigger("toss");

									//BALL UPWARD
									_ballRB.AddForce(0,12,0,ForceMode.Impulse);
									//SPIN
									_ballRB.AddTorque(new Vector3(0,serveForce,0));

									_ballRB.useGravity = true;

									//START PLAY CLICKS
									isClick = true;

									view4.enabled = true;
								}
							}

							if(isClick){
								StartCoroutine(PlayerJump());
								isClick = false;
							}
						}
					}else{
						//DOWN INTO BALL
						if(Input.GetMouseButtonDown(0)){
							startTap = Input.mousePosition;
							isClick = true;
						}
						if(isClick && Input.GetMouseButtonUp(0)){
							
							endTap = Input.mousePosition;
							_playerAnim.SetTrigger("serve");
							_manager.MakeHitSound();
							//SAVE GRAVITY AND VELOCITY!!!
							_ballRB.useGravity = false;
							_ballRB.velocity = Vector3.zero;
							_ballRB.angularVelocity = Vector3.zero;

							//HIT BALL!
							//SET VELOCITY HERE!!!
							//ENDTAP is also used for opponent landing angle
							tapDiff = Vector3.Normalize(endTap-startTap);
							if(tapDiff.y>=0)
								hitVector = new Vector3(tapDiff.x*2,tapDiff.y/1.5f,tapDiff.y*2);
							else
								hitVector = new Vector3(tapDiff.x*2,0,tapDiff.y*-4);
							_ballRB.AddForce(hitVector*serveForce,ForceMode.Impulse);
							//SPIN
							_ballRB.AddTorque(new Vector3(hitVector.x,serveForce,hitVector.z));

							//MISCS
							hasServed = true;
							_ballRB.useGravity = true;
							isClick = false;

							_ballViewTrans.localPositionTo(1,new Vector3(0,-10,0));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves the tutorial on by tutNumb. Steps 2 and 7 are finished by Update, steps 5 and 8 can
	/// also be reached through triggers and CheckMoveTut, and any tutNumb without a branch only
	/// plays the click sound.
	/// </summary>
	public void Click_NextTut(){
		_manager.MakeClickSoundHigh();
		if(tutNumb == 0){
			//STEP 1
			tutText.text = "First we'll learn how to serve";

			tutNumb++;
		}else if(tutNumb == 1){
			//STEP 2
			tutText.text = "SWIPE up to toss the ball";
			tutNumb++;

			tutBut.SetActive(false);
		}else if(tutNumb == 3){ //MANUAL
			//STEP 4
			tutText.text = "When hitting, direct the ball by diagonally SWIPING left or right";
			tutNumb++;
		}else if(tutNumb == 4){ //NEXT 1 ON 3
			//RESET PLAYER AND BALL
			_ballViewTrans.localPosition = new Vector3(0,-5,0);
			view4.enabled = false;
			isClick = false;
			hasJumped = false;
			hasServed = false;
			_playerRB.velocity = Vector3.zero;
			_playerTrans.position = new Vector3(serveSide,7.5f,0);
			_playerTrans.rotation = Quaternion.Euler(Vector3.zero);
			_ballRB.useGravity = false;
			_ballRB.velocity = Vector3.zero;
			_ballRB.angularVelocity = Vector3.zero;
			_ballTrans.position = servePos.position;
			//TURN ON TRIGGERS!!!
				tutServe1.SetActive(true);
				tutServe2.SetActive(true);
				tutServe3.SetActive(true);
				tutText.text = "Try to serve through the shaded areas\nSWIPE up to begin";
				tutNumb++;
				tutBut.SetActive(false);
		}else if(tutNumb == 5){ //NEXT 2 ON 3
			//STEP 5
			_ballRB.velocity = Vector3.zero;
			_ballRB.angularVelocity = Vector3.zero;
			// The ball is parked on the far side of the net. With gameState 3 and tutNumb 6, no
			// Update branch moves it.
			_ballTrans.position = new Vector3(0,6.5f,40);
			tutBut.SetActive(true);
			gameState = 3;
			tutText.text = "Perfect! now let's talk about movement";
			tutNumb++;
		}else if(tutNumb == 6){
			//STEP 6
			tutHand.localPosition = new Vector3(-75,0,0);
			tutHand.gameObject.SetActive(true);
			//CHANGE TEXT HERE and activate HAND
				tutText.text = "TAP & HOLD to anchor a joystick then SLIDE your touch in any direction to move";
				tutNumb++;
				// Switching to state 1 enables the stick movement that the movement triggers and
				// CheckMoveTut then check.
				gameState = 1;
				tutBut.SetActive(false);
		}else if(tutNumb == 8){ //NEXT ON 1
			//STEP 8
			//CHANGE TEXT HERE and deactivate HAND
				tutBut.SetActive(true);
				_stickTrans.localPosition = Vector3.zero;
				_stickPar.gameObject.SetActive(false);
				gameState = 3;
				tutNumb++;
				tutText.text = "Great! when returning, simply MOVE to the ball to automatically make a block";
		}else if(tutNumb == 9){
			//STEP 9
			tutNumb++;
			tutText.text = "Lastly, let's make some returns\nremember these two steps";
		}else if(tutNumb == 10){
			//STEP 10
			tutNumb+=2;
			// tutNumb was increased by two, skipping 11.
			tutText.text = "MOVE to the ball where you'll automatically block then\nSWIPE after you've jumped to direct your return";
		}else if(tutNumb>=12 && tutNumb<=14){
			//STEP 11
			//START GAME/TAP1TEXT
			tutNumb++;
			// Any tutNumb from 12 to 14 goes up by one and starts a real opponent serve. After
			// that, each scoring trigger adds one until tutNumb passes 16.
			tutText.transform.parent.gameObject.SetActive(false);
			//TURN ON TUT SCORES
			pauseGames[4].SetActive(true);
			_oppTrans.gameObject.SetActive(true);
			opponents[oppNumb].SetActive(true);
			// ResetServeBallOpp needs the opponent active, which is why it is switched on just
			// above.
			ResetServeBallOpp();
			tutScoreOb.SetActive(true);
			tutScoreOppOb.SetActive(true);
			StartCoroutine(ScoreText(true));

			tutBut.SetActive(false);
		}
	}

	IEnumerator StartTapping(int tapChoice){
		// isTapping stays true for the whole animation, so Update does not stack copies. A
		// tapChoice other than 0, 3 or 4 only sets the flag and clears it.
		isTapping = true;
		if(tapChoice == 0){
			//NORMAL
			tutHand.gameObject.SetActive(true);
			// The true flag gives a relative offset, so the hand moves up a quarter of scrH and
			// then back down by the same amount, ending where it started.
			yield return StartCoroutine(Go.to(tutHand,0.5f,new GoTweenConfig().localPosition(new Vector3(0,scrH/4,0),true).setEaseType(GoEaseType.SineIn)).waitForCompletion());
			yield return new WaitForSeconds(1);
			yield return StartCoroutine(Go.to(tutHand,0.2f,new GoTweenConfig().localPosition(new Vector3(0,-(scrH/4),0),true).setEaseType(GoEaseType.Linear)).waitForCompletion());
		}else if (tapChoice == 3){
			//TAP SHOT HIT
			tutHand.localScale = Vector3.one;
			yield return StartCoroutine(Go.to(tutHand,0.5f,new GoTweenConfig().scale(0.7f,false).setEaseType(GoEaseType.SineIn)).waitForCompletion());
			yield return new WaitForSeconds(1);
			yield return StartCoroutine(Go.to(tutHand,0.2f,new GoTweenConfig().scale(1f,false).setEaseType(GoEaseType.Linear)).waitForCompletion());
		}else if(tapChoice == 4){
			//LAND BLOCK
			tutHand.localPosition = new Vector3(tutHand.localPosition.x,-125+scrH/4,tutHand.localPosition.z);
			yield return StartCoroutine(Go.to(tutHand,0.5f,new GoTweenConfig().localPosition(new Vector3(0,-(scrH/4),0),true).setEaseType(GoEaseType.SineIn)).waitForCompletion());
			yield return new WaitForSeconds(1);
			yield return StartCoroutine(Go.to(tutHand,0.2f,new GoTweenConfig().localPosition(new Vector3(0,scrH/4,0),true).setEaseType(GoEaseType.Linear)).waitForCompletion());
		}
		isTapping = false;
	}

	IEnumerator OppMove(float moveTime,Vector3 movePos){
		// isOppMoving blocks overlapping runs. Every start site checks it, except that
		// ResetServeBall and ResetServeBallOpp kill the tween directly.
		isOppMoving = true;
		_oppAnim.SetBool("isRunning",true);
		yield return StartCoroutine(Go.to(_oppTrans,moveTime,new GoTweenConfig().position(movePos,false).setEaseType(GoEaseType.SineInOut)).waitForCompletion());
		_oppAnim.SetBool("isRunning",false);
		isOppMoving = false;
	}

	IEnumerator ScoreText(bool isServe){
		// The banner slides in from x -700 in 0.25 seconds, holds for 0.7 seconds, slides out to x
		// 700 and is cleared, about 1.2 seconds in all.
		gameText.gameObject.transform.localPosition = new Vector3(-700,textHeight,0);
		//CHOOSE TEXT HERE!!!
		if(!isServe){
			//WIN/LOSE
			int textChoice = Random.Range(0,4);
			// Random.Range with two ints excludes the upper bound, so textChoice is 0 to 3 and one
			// of four words is picked.
			if(textChoice==0)
				scoreString = "BOOM!";
			else if(textChoice==1)
				scoreString = "NICE!";
			else if(textChoice==2)
				scoreString = "SWEET!";
			else if(textChoice==3)
				scoreString = "RAD!";
			// Match point is tested only from the player's side, at a score of at least 9 with the
			// lead. It wins over "ACE!".
			if(score>=scoreMax-1 && score>oppScore)
				scoreString = "Match\nPoint!";
			else if(isAce)
				scoreString = "ACE!";

			gameText.text = scoreString;
		}else{
			//SERVE
			if(oppScore>=scoreMax-1 && oppScore>score)
				gameText.text = "Last\nChance...";
			else
				gameText.text = "GET READY";
		}
		// The serve banner reads "Last Chance..." when the opponent has at least scoreMax-1 points
		// and leads.
		_manager.MakeWhipSound();
		yield return StartCoroutine(Go.to(gameText.gameObject.transform,0.25f,new GoTweenConfig().localPosition(new Vector3(0,textHeight,0),false).setEaseType(GoEaseType.SineOut)).waitForCompletion());
		yield return new WaitForSeconds(0.7f);
		yield return StartCoroutine(Go.to(gameText.gameObject.transform,0.25f,new GoTweenConfig().localPosition(new Vector3(700,textHeight,0),false).setEaseType(GoEaseType.SineIn)).waitForCompletion());
		gameText.text = "";
	}

	IEnumerator WinText(bool isWin){

		scoreOb.SetActive(false);

		pauseGames[4].SetActive(false);

		// gameState 5 makes Update ignore input while the result sequence plays.
		gameState = 5;
		gameText.gameObject.transform.localPosition = new Vector3(-700,textHeight,0);
		//CHOOSE TEXT HERE!!!
		if (isWin) {
			gameText.text = "You WON";
			_manager.MakeCheerSound();
			// The unlock line is shown only in a tournament, when matchNumber is above bestMatch
			// and is not 0. "Perfect!" replaces "Congratulations!" when the opponent scored
			// nothing.
			if(_manager.matchNumber>_manager.bestMatch && _manager.matchNumber != 0 && _manager.isTourn){
				if(oppScore>0)
					winTexts [0].text = "Congratulations!\n" + oppName + " unlocked";
				else
					winTexts [0].text = "Perfect!\n" + oppName + " unlocked";
			}else {
				if (oppScore > 0)
					winTexts [0].text = "Congratulations!";
				else
					winTexts [0].text = "Perfect!";
			}
		}else {
			gameText.text = "You Lost";
			winTexts [0].text = "You'll beat them next time!";
		}
		winTexts [1].text = "Final score\nPlayer" + " " + score + " : " + oppScore + " " + oppName;
		// Below match 4, a tournament win names the next opponent. oppNumb equals matchNumber in a
		// tournament, so oppNumb+1 is at most 4.
		if (_manager.matchNumber < 4) {
			if(_manager.isTourn){
				if(isWin)
					winTexts[2].text = "Next up after the ad break:\n"+oppNames[oppNumb+1];
				else
					winTexts[2].text = "Next match coming up after the ad";
			}else
				winTexts[2].text = "Next match coming up after the ad";
		}else if (isWin)
			winTexts [2].text = "You are the V-Ball Champion!";
		else
			winTexts [2].text = "You are the V-Ball runner up";
		_manager.MakeWhipSound();
		yield return StartCoroutine(Go.to(gameText.gameObject.transform,0.25f,new GoTweenConfig().localPosition(new Vector3(0,textHeight,0),false).setEaseType(GoEaseType.SineOut)).waitForCompletion());
		if (isWin)
			yield return new WaitForSeconds (2f);
		else
			yield return new WaitForSeconds (1f);
		_manager.MakeWhipSound();
		yield return StartCoroutine(Go.to(winTexts [0].gameObject.transform,0.25f,new GoTweenConfig().localPosition(new Vector3(0,textHeight1,0),false).setEaseType(GoEaseType.SineOut)).waitForCompletion());
		yield return new WaitForSeconds (0.8f);
		_manager.MakeWhipSound();
		yield return StartCoroutine(Go.to(winTexts [1].gameObject.transform,0.25f,new GoTweenConfig().localPosition(new Vector3(0,textHeight2,0),false).setEaseType(GoEaseType.SineOut)).waitForCompletion());
		yield return new WaitForSeconds (0.8f);
		_manager.MakeWhipSound();
		yield return StartCoroutine(Go.to(winTexts [2].gameObject.transform,0.25f,new GoTweenConfig().localPosition(new Vector3(0,textHeight3,0),false).setEaseType(GoEaseType.SineOut)).waitForCompletion());
		if (isWin)
			yield return new WaitForSeconds (4.5f);
		else
			yield return new WaitForSeconds (3.5f);

		// The timed reveal runs for about 5.3 seconds after a loss and 7.3 after a win before
		// these saves and scene loads. Each branch sets isAdWaiting before IsLoading.
		if (_manager.isTourn) {
			if (isWin) {
				// This must be set before matchNumber is incremented, so the next comparison in
				// WinText sees it as already passed. It never goes down.
				if(_manager.matchNumber > _manager.bestMatch)
					_manager.bestMatch = _manager.matchNumber;

				// After a win, matches 0 to 3 move on to the next level. The final match resets
				// matchNumber to 0, asks for a rating if none was given, and returns to the menu.
				if (_manager.matchNumber < 4) {
					_manager.matchNumber++;
					_manager.VBall_Save ();
					_manager.isAdWaiting = true;
					_manager.IsLoading ("level");
				} else {
					_manager.matchNumber = 0;
					if(!_manager.hasRated)
						_manager.isRate = true;
					_manager.VBall_Save ();
					_manager.isAdWaiting = true;
					_manager.IsLoading ("menu");
				}
			} else {
				// A tournament loss resets matchNumber to 0. If the player lost after match 2, a
				// rating is also requested when none was given.
				if(_manager.matchNumber > 2 && !_manager.hasRated)
					_manager.isRate = true;
				_manager.matchNumber = 0;
				_manager.VBall_Save ();
				_manager.isAdWaiting = true;
				_manager.IsLoading ("menu");
			}
		} else {
			// Free play always returns to the menu without saving here.
			_manager.isAdWaiting = true;
			_manager.IsLoading ("menu");
		}
	}

	//TRIGGERS

	void OnTriggerEnter(Collider col){
		// scoreOnce lets one trigger end the rally. The tutorial "tut3" branch is the one path
		// that sets and clears it within the same call.
		if(!scoreOnce){
			//FREE PLAY COL
			if(!_manager.isTut){
				if (col.tag == "fail") {

					_ballRB.velocity = Vector3.zero;
					_ballRB.angularVelocity = Vector3.zero;

					// The ball's motion is stopped before the outcome, so it cannot reach a second
					// trigger.
					scoreOnce = true;
					//RESET OUTCOME!!!
					if (!hasReturned) {
						// If hasReturned is false, the player's own serve or shot failed: the
						// opponent scores and serves next through ReturnDelay. Otherwise the
						// opponent's return failed: the player scores and serves.
						oppScore++;
						if(oppScore >= scoreMax && oppScore-score>=2)
							StartCoroutine (WinText (false));
						else 
							ReturnDelay(true);
					} else {
						//SCORE UP!
						score++;
						if (score >= scoreMax && score-oppScore >= 2)
							StartCoroutine (WinText (true));
						else {
							ResetServeBall ();
							StartCoroutine (ScoreText (false));
						}
					}
					// The scoreboard is updated after the outcome branches, so it shows the final
					// count even when WinText starts.
					scoreText.text = score.ToString ();
					scoreText_AI.text = oppScore.ToString ();
				} else if (col.tag == "score") {

					_ballRB.velocity = Vector3.zero;
					_ballRB.angularVelocity = Vector3.zero;

					scoreOnce = true;
					// A "score" touch always counts for the player, whether or not the opponent
					// returned the ball.
					score++;
					scoreText.text = score.ToString ();
					if (score >= scoreMax && score-oppScore >= 2)
						StartCoroutine (WinText (true));
					else {
						ResetServeBall ();
						StartCoroutine (ScoreText (false));
					}

				} else if (col.tag == "score_opp") {

					_ballRB.velocity = Vector3.zero;
					_ballRB.angularVelocity = Vector3.zero;

					scoreOnce = true;
					// Before hasHit is set, the serve was never struck, so the ball is reset for
					// another serve without a point.
					if (hasHit) {
						oppScore++;
						scoreText_AI.text = oppScore.ToString ();
						if(oppScore >= scoreMax && oppScore-score>=2)
							StartCoroutine (WinText (false));
						else 
							ReturnDelay(true);
					}else{
						//SERVE RESET
						ResetServeBall ();
					}
				}
			}else{
				//TUT COL
				
				if(col.tag == "tut"){
				// "tut" and "tut2" mark the two serve target areas. Each one hides itself, so a
				// later pass cannot count it twice.
				tutOnce = true;
				col.gameObject.SetActive(false);
				}else if(col.tag == "tut2"){
					tutOnce = true;
					col.gameObject.SetActive(false);
				}

				// "tut3" ends every tutorial serve attempt. tutOnce records whether a target area
				// was crossed since the last reset.
				if(col.tag == "tut3"){
					scoreOnce = true;
					// When both target areas are gone, step 5 is finished. Click_NextTut moves to
					// step 6 and tutServe3 is switched off.
					if(tutServe1.activeSelf == false && tutServe2.activeSelf==false){
							//NEXT!
					        //PRESS SERVES!!!
							Click_NextTut();
							tutServe3.SetActive(false);
				     }else{
						if(tutOnce){
							tutText.text="Nice one!\ntry and hit the other area";
							//GOOD
							//RESET PLAYER AND BALL
							_ballViewTrans.localPosition = new Vector3(0,-5,0);
							view4.enabled = false;
							isClick = false;
							hasJumped = false;
							hasServed = false;
							_playerRB.velocity = Vector3.zero;
							_playerTrans.position = new Vector3(serveSide,7.5f,0);
							_playerTrans.rotation = Quaternion.Euler(Vector3.zero);
							_ballRB.useGravity = false;
							_ballRB.velocity = Vector3.zero;
							_ballRB.angularVelocity = Vector3.zero;
							_ballTrans.position = servePos.position;
							tutOnce = false;
						}else{
							//BAD
							tutText.text = "Almost! SWIPE up to begin then direct the ball by diagonally SWIPING left or right";
							//RESET PLAYER AND BALL
							_ballViewTrans.localPosition = new Vector3(0,-5,0);
							view4.enabled = false;
							isClick = false;
							hasJumped = false;
							hasServed = false;
							_playerRB.velocity = Vector3.zero;
							_playerTrans.position = new Vector3(serveSide,7.5f,0);
							_playerTrans.rotation = Quaternion.Euler(Vector3.zero);
							_ballRB.useGravity = false;
							_ballRB.velocity = Vector3.zero;
							_ballRB.angularVelocity = Vector3.zero;
							_ballTrans.position = servePos.position;
						}
					}
					// Clearing scoreOnce straight away lets the next attempt reach "tut3" again.
					scoreOnce = false;
				}

				if(col.tag=="score"){

				//start play
				_ballRB.velocity = Vector3.zero;
				_ballRB.angularVelocity = Vector3.zero;

				scoreOnce = true;
				// Each tutorial point scored by the player counts as a step, and the tutorial
				// finishes once tutNumb passes 16.
				tutNumb++;
					if(tutNumb>16){
							//STOP TUT!
							pauseGames[4].SetActive(false);
							view4.enabled = false;
							gameState = 5;
							tutText.text="Well done, you are ready to win some matches!";
						tutText.transform.parent.gameObject.SetActive(true);
					}else{
							ReturnDelay(false);
					}
				}else if(col.tag == "score_opp"){

					//start play
					_ballRB.velocity = Vector3.zero;
					_ballRB.angularVelocity = Vector3.zero;

					scoreOnce = true;
					tutNumb++;
					// Points lost in the tutorial also advance tutNumb, and the opponent serves
					// again.
					ReturnDelay(true);
				}
			}
		}
	}

	/// <summary>
	/// Called with the result of a movement exercise. It advances the tutorial only when the
	/// matching area, tutServe5 for the first and tutServe4 otherwise, has been switched off.
	/// </summary>
	public void CheckMoveTut(bool isFirst){
		//CHECK MOVE TUT
		if(isFirst){
			if(!tutServe5.activeSelf)
				Click_NextTut();
		}else{
			if(!tutServe4.activeSelf)
				Click_NextTut();
		}
	}

	/// <summary>
	/// The banner coroutine and the opponent-serve reset both start in this same frame; nothing
	/// here waits.
	/// </summary>
	private void ReturnDelay(bool isServe){
		StartCoroutine (ScoreText (isServe));
		ResetServeBallOpp ();
	}

	/// <summary>
	/// Returns everything to a player serve: rally flags cleared, opponent tweens stopped, opponent
	/// placed at (0,6,40), player at (serveSide,7.5,0), and the ball held at servePos with gravity
	/// off until the toss.
	/// </summary>
	public void ResetServeBall(){
		_landSpotTrans.gameObject.SetActive(false);
		_stickTrans.localPosition = Vector3.zero;
		_stickPar.gameObject.SetActive(false);
		isPositioning = false;
		hasHit = false;
		isOppServe = false;
		hasReturned = false;
		isHitable = false;
		// The opponent's Animator is touched only when the opponent is active, since it stays
		// hidden in the early tutorial steps.
		if(_oppTrans.gameObject.activeSelf)
			_oppAnim.SetBool("isRunning",false);
		Go.killAllTweensWithTarget(_oppTrans);
		gameState = 0;
		_ballViewTrans.localPosition = new Vector3(0,-5,0);
		view4.enabled = false;
		isClick = false;
		hasJumped = false;
		hasServed = false;
		_playerRB.velocity = Vector3.zero;
		_playerTrans.position = new Vector3(serveSide,7.5f,0);
		_playerTrans.rotation = Quaternion.Euler(Vector3.zero);
		_oppTrans.position = new Vector3(0,6,40);
		_ballRB.useGravity = false;
		_ballRB.velocity = Vector3.zero;
		_ballRB.angularVelocity = Vector3.zero;
		_ballTrans.position = servePos.position;
		scoreOnce = false;

		// Flipping serveSide after placing the player makes the player's serves alternate sides.
		// For example, a serve from x 10 leaves serveSide at -10 for the next one.
		if(!_manager.isTut)
			serveSide = -serveSide;
	}

	/// <summary>
	/// Sets up an opponent serve. The ball is dropped from y 20 above the opponent with gravity on,
	/// and gameState 1 lets the player move. Nothing in this method strikes the ball; that is
	/// ReturnBall's serve branch.
	/// </summary>
	public void ResetServeBallOpp(){
		_landSpotTrans.gameObject.SetActive(false);
		_stickTrans.localPosition = Vector3.zero;
		_stickPar.gameObject.SetActive(false);
		isPositioning = false;
		// hasHit is true so that a "score_opp" touch during this rally counts as a point.
		hasHit = true;
		isOppServe = true;
		hasReturned = false;
		isHitable = false;
		// Unlike ResetServeBall, this uses the Animator without checking that the opponent is
		// active.
		_oppAnim.SetBool("isRunning",false);
		Go.killAllTweensWithTarget(_oppTrans);
		gameState = 1;
		isClick = false;
		hasJumped = false;
		hasServed = true;
		_playerRB.velocity = Vector3.zero;
		_playerTrans.position = new Vector3(serveSide,7.5f,0);
		_playerTrans.rotation = Quaternion.Euler(Vector3.zero);
		_ballRB.velocity = Vector3.zero;
		_ballRB.angularVelocity = Vector3.zero;
		// The opponent takes the opposite x to the player. For example, if serveSide is -10, the
		// player is at x -10 and the opponent at x 10, and serveSide then becomes 10.
		_oppTrans.position = new Vector3(-serveSide,6,40);
		//FRIST SERVE
		_ballTrans.position = new Vector3(_oppTrans.position.x,20,_oppTrans.position.z);
		_ballRB.useGravity = true;
		view4.enabled = true;
		//LOOP!
		scoreOnce = false;
		serveSide = -serveSide;
	}

	/// <summary>
	/// Works out the opponent's shot. Its target is turned into a velocity by CalculateHitVector,
	/// that is applied as an impulse, and then CalculateLanding places the landing marker and
	/// hasReturned is set.
	/// </summary>
	public void ReturnBall(){

		// Any opponent touch means the rally is no longer an ace.
		isAce = false;

		_oppAnim.SetBool("isRunning",false);

		_ballRB.useGravity = false;
		_ballRB.velocity = Vector3.zero;
		_ballRB.angularVelocity = Vector3.zero;
		//HIT
		if(!isOppServe){
			// Random.Range with two ints excludes the upper bound, so (-6,6) gives -6 to 5. Where
			// the player's x is involved, the float overload is used instead. Opponents 2 and 3
			// pick an x between a fixed edge and the player's own x, opponent 4 aims anywhere in x
			// -19 to 18.
			if(!_manager.isTut){
				//NORMAR RETURN!
				if(oppNumb==0)
					CalculateHitVector(new Vector3(_playerTrans.position.x+Random.Range(-6,6),oppReturn,_playerTrans.position.z));
				else if(oppNumb==1)
					CalculateHitVector(new Vector3(_playerTrans.position.x+Random.Range(-9,9),oppReturn,_playerTrans.position.z+Random.Range(-4,4)));
				else if(oppNumb==2){
					if(_playerTrans.position.x>=0)
						CalculateHitVector(new Vector3(Random.Range(-6,_playerTrans.position.x),oppReturn,Random.Range(1f,10f)));
					else
						CalculateHitVector(new Vector3(Random.Range(_playerTrans.position.x,6),oppReturn,Random.Range(1f,10f)));
				}else if(oppNumb==3){
					if(_playerTrans.position.x>=0)
						CalculateHitVector(new Vector3(Random.Range(-9,_playerTrans.position.x),oppReturn,Random.Range(-2,12)));
					else
						CalculateHitVector(new Vector3(Random.Range(_playerTrans.position.x,9),oppReturn,Random.Range(-2,12)));
				}else if(oppNumb==4)
					CalculateHitVector(new Vector3(Random.Range(-19,19),oppReturn,Random.Range(-5,12)));
			}else{
				//TUT RETURN
				CalculateHitVector(new Vector3(_playerTrans.position.x+Random.Range(-3,3),16,_playerTrans.position.z));
			}
			// The same vector is used as the torque, so the spin follows the shot direction.
			_ballRB.AddForce(oppForce,ForceMode.Impulse);
			//SPIN
			_ballRB.AddTorque(oppForce);

			//POSITION AFTER!!!
			if((_oppTrans.position.x>10 || _oppTrans.position.x<-10) && !isOppMoving)
				StartCoroutine(OppMove(2f,new Vector3(0,6,Random.Range(25,35))));
		}else{
			if(!_manager.isTut){
				// ResetServeBallOpp has already flipped serveSide, so -serveSide is the player's
				// current x. The serve aims there, plus or minus oppServe.
				CalculateHitVector(new Vector3(-serveSide+Random.Range(-oppServe,oppServe),oppReturn,-1));
			}else{
				CalculateHitVector(new Vector3(_playerTrans.position.x,16,-1));
			}
			_ballRB.AddForce(oppForce,ForceMode.Impulse);
			//SPIN
			_ballRB.AddTorque(oppForce);

			//RUN TO THAT POS!
			if(!isOppMoving)
				StartCoroutine(OppMove(1.5f,new Vector3(0,6,40)));
			isOppServe = false;
		}

		// Landing is predicted from oppForce as a velocity, which again holds only for a ball mass
		// of 1.
		CalculateLanding(oppForce);
		oppPos = new Vector3(xPos,7.5f,zPos);

		// The marker sits just above y 6 at the predicted spot. It starts at 3.5 across and is
		// tweened toward 0.3, with landTime as its duration.
		_landSpotTrans.position = new Vector3(oppPos.x,6.1f,oppPos.z);
		_landSpotTrans.localScale = new Vector3(3.5f,1,3.5f);
		_landSpotTrans.gameObject.SetActive(true);
		_landSpotTrans.scaleTo(landTime,0.3f);
		isHitable = false;
		// From here a "fail" touch counts as the opponent's error.
		hasReturned = true;
		_manager.MakeHitSound();
		_ballRB.useGravity = true;
	}

	/// <summary>
	/// Pops the ball straight up, switches to state 2 and clears the serve flags, so state 2 runs
	/// the same jump-and-swipe sequence as a serve.
	/// </summary>
	public void BlockBall(){
		_playerAnim.SetTrigger("toss");
		_manager.MakeHitSound();
		// The upward impulse that follows, √(2g(16−y)), is the speed needed to peak at y 16 with
		// mass 1. For example, a ball at y 8 gets about 12.5, and a ball already above 16 gives
		// NaN.
		_ballRB.velocity = Vector3.zero;
		_ballRB.angularVelocity = Vector3.zero;

		//BALL UPWARD
		_ballRB.AddForce(0,Mathf.Sqrt(2*g*(16-_ballTrans.position.y)),0.25f,ForceMode.Impulse);
		isClick = false;
		hasJumped = false;
		hasServed = false;
		gameState = 2;
		hasReturned = false;
	}

	/// <summary>
	/// isCrouching covers the 0.55-second wind-up, so no new toss or jump can start. hasJumped is
	/// set only after the jump impulse.
	/// </summary>
	IEnumerator PlayerJump(){
		isCrouching = true;
		yield return new WaitForSeconds(0.55f);
		_playerRB.AddForce(0,jumpMult,0,ForceMode.Impulse);
		if(_manager.isTut && tutNumb == 5 && tutServe1.activeSelf && tutServe2.activeSelf)
			tutText.text="Now SWIPE to hit";
		hasJumped = true;
		isCrouching = false;
	}

	/// <summary>
	/// Standard projectile maths. t is the time to the apex, h is the apex height above the landing
	/// plane, and t2 is the fall time from the apex. The landing plane is y 6 for shots heading
	/// toward negative z and y 9.5 otherwise.
	/// </summary>
	void CalculateLanding(Vector3 startVector){
		float landHeight;
		if(startVector.z<0)
			landHeight = 6; //sky
		else
			landHeight = 9.5f; //land
		
		v0y = startVector.y;
		v0x = startVector.x;
		v0z = startVector.z;
		// Example serve (0, 5.3, 16) from y 17: t is 0.54, h is about 8.9, t2 is 1.35, so landTime
		// is 1.89 and zPos is the ball's z plus 30.3.
		t = v0y / g;
		h = v0y*t - g*t*t/2f + _ballTrans.position.y-landHeight;
		// If h is negative, Mathf.Sqrt returns NaN, and so do landTime, xPos and zPos.
		t2 = Mathf.Sqrt(2*h/g);
		landTime = t + t2;
		zPos = landTime*v0z + _ballTrans.position.z;
		xPos = landTime*v0x + _ballTrans.position.x;
	}

	/// <summary>
	/// landPos.y is the apex height, not a landing height. The ball rises to it from its current y
	/// and then falls to y 6 at landPos.x and landPos.z.
	/// </summary>
	void CalculateHitVector(Vector3 landPos){

		// Example with the ball at (0,10,40) and a target of (5,13,0): the y speed is 7.67, t is
		// 0.78 and t2 is 1.20, so the z speed is -20.2 and the x speed is 2.5. A target lower than
		// the ball gives NaN.
		yForce = Mathf.Sqrt(2*g*(landPos.y-_ballTrans.position.y));
		//UP
		t = yForce/g;
		//DOWN
		t2 = Mathf.Sqrt(2*(landPos.y-6)/g);

		zForce = (landPos.z - _ballTrans.position.z)/(t+t2);
		xForce = (landPos.x - _ballTrans.position.x)/(t+t2);

		oppForce = new Vector3(xForce,yForce,zForce);
	}

	/// <summary>
	/// landPos.y is a signed rise. A positive value gives the upward speed that climbs that far,
	/// and a negative value gives a downward speed of the same size.
	/// </summary>
	void CalculateShotVector(Vector3 landPos){
		//KEEP UP VALUE / GRAV
		if(landPos.y>=0)
			yForce = Mathf.Sqrt(2*g*(landPos.y));
		else
			yForce = -1*Mathf.Sqrt(2*g*(-landPos.y));

		// When the shot goes downward, no rising time is counted.
		if(yForce>0)
			t = yForce/g;
		else
			t = 0;

		// The fall is timed from the ball's y plus the rise down to y 0, and z speed is chosen to
		// reach landPos.z in the total time.
		t2 = Mathf.Sqrt(2*(_ballTrans.position.y+landPos.y)/g);

		zForce = (landPos.z - _ballTrans.position.z)/(t+t2);
		// The sideways component is taken straight from the swipe, so the side of the court
		// reached depends on the flight time.
		xForce = landPos.x;
		playerForce = new Vector3(xForce,yForce,zForce);
	}

	/// <summary>
	/// Pausing sets timeScale to 0, makes pausePos block play touches, and shows one of pauseGames
	/// 0 to 3 at random. Resuming reverses this and saves the settings changed while paused.
	/// </summary>
	public void LevelOptionsClick(){
		_manager.MakeClickSoundHigh();
		if (!isPause) {
			isPause = true;
			pausePos = new Vector2(0,0);
			pauseScreen.SetActive(true);
			for(int i = 0;i<4;i++)
				pauseGames[i].SetActive(false);
			int gameChoice = Random.Range(0,4);
			pauseGames[gameChoice].SetActive(true);
			//TimeScale (0 pause, 1 no pause)
			Time.timeScale = 0;
		} else {
			_manager.MakeClickSoundLow();
			isPause = false;
			pauseScreen.SetActive(false);
			pausePos = pauseButPos;
			Time.timeScale = 1;

			_manager.VBall_Save();
		}
	}

	/// <summary>
	/// timeScale is restored before the menu loads, otherwise the next scene would start frozen if
	/// the game was paused.
	/// </summary>
	public void LevelMenuClick(){
		if(!SaveData.saveHasTuted)
			SaveData.saveHasTuted=true;
		Time.timeScale = 1;
		_manager.VBall_Save();
		_manager.MakeClickSoundLow();
		_manager.IsLoading("menu");
	}

	/// <summary>
	/// Cycles skinChoice 0, 1, 2, 3, 4, 0. Choice 0 gets a fixed interface colour, while the player
	/// material always uses skinTones, so that list needs at least five entries.
	/// </summary>
	public void Click_Skin(){
		//CYCLE 0-4
		_manager.MakeClickSoundHigh();
		if(_manager.skinChoice<4){
			_manager.skinChoice++;
			guiSkinCol.color = _manager.skinTones[_manager.skinChoice];
		}else{
			_manager.skinChoice = 0;
			guiSkinCol.color = new Color32(233,219,198,255);
		}
		playerSkin.color = _manager.skinTones[_manager.skinChoice];
	}

	/// <summary>
	/// The new value takes effect at once, because state 1 multiplies the movement force by
	/// speedSens on every frame.
	/// </summary>
	public void Slide_Sens(){
		speedSens = slideVal.value;
		_manager.speedChoice = speedSens;
	}

	/// <summary>
	/// Opens one of four store pages for gameChoice 0 to 3. Any other value only plays the click.
	/// </summary>
	public void Click_Game(int gameChoice){
		_manager.MakeClickSoundHigh();
		if(gameChoice==0)
			Application.OpenURL("market://details?id=com.example.app1");
		else if(gameChoice==1)
			Application.OpenURL("market://details?id=com.example.app2");
		else if(gameChoice==2)
			Application.OpenURL("market://details?id=com.example.app3");
		else if(gameChoice==3)
			Application.OpenURL("market://details?id=com.example.app4");
	}

	/// <summary>
	/// The state of the soundOff icon decides the direction of the toggle. The click sound plays
	/// only after sound is switched on.
	/// </summary>
	public void Click_Sound(){
		if (soundOff.activeSelf) {
			_manager.isSoundOn = true;
			_manager.MakeClickSoundHigh();
			soundOff.SetActive (false);
			//TURN ON MUSIC
			_beachSounds.Play ();
		} else {
			_manager.isSoundOn = false;
			//TURN OFF MUSIC
			_beachSounds.Stop();
			soundOff.SetActive (true);
		}
	}
}

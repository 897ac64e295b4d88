/*
 * Runs a 3×3×3 block puzzle in which tapping a face plane pushes one row of cubes a slot along an
 * axis, and the cube at the end wraps round to the other end. Update reads gestures through
 * eclatement and slide, then pushLine raycasts the tapped plane and calls moveCube. moveCube
 * updates the slot-indexed value grid couleurCube at once and shifts each cube's target slot in
 * savePosition; animAllCube then eases every GameObject toward its target. aGagner tests the grid
 * after each tap. Layouts, stroke counts, scores and the timed challenge state persist in
 * PlayerPrefs as 27-digit strings and integers keyed by mode.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Main : MonoBehaviour {
	[Header("Prefabs")]
	public GameObject cubePrefab;
	public GameObject planePrefab;
	public Transform rotationCube;
	/// <summary>
	/// Indexed by creation order and never re-indexed, so cube[i,j,k] is always the same
	/// GameObject; the slot it currently occupies lives in savePosition[i,j,k].
	/// </summary>
	GameObject [,,] cube = new GameObject[3,3,3];
	/// <summary>
	/// Target slot of each cube (0..2 per axis while at rest, briefly 1 or outside the grid during
	/// a wrap animation) plus its value; animAllCube turns these slots into world positions.
	/// </summary>
	VectorCouleur [,,] savePosition = new VectorCouleur[3,3,3];
	/// <summary>
	/// Result of slide() each frame: -1 unless a drag ended this frame, then the drag length in
	/// pixels; pushLine and goToGame only act when it is below 10, so a short tap counts and a drag
	/// does not.
	/// </summary>
	int distSliding;
	bool isPlaying;
	bool hasPlayed;
	int nombreDeCoup;
	bool hasFinished;
	bool modeTurnCube = true;
	/// <summary>
	/// Indexed by slot, not by cube, and holds values 1..9; aGagner, saveCube and creerDefi all
	/// read this grid rather than the GameObjects.
	/// </summary>
	int [,,] couleurCube = new int[3,3,3]; // 1 = bleu | 2 = jaune | 3 = rose | 4 = orange | 5 = rouge | 6 = vert
	/// <summary>
	/// Row x holds [times drawn, value still in the pool] for values 1..9; row 0 is never used.
	/// </summary>
	int [,] tabtemp = new int[10,2];
	/// <summary>
	/// Upper bound of the live part of the tabtemp pool; it shrinks each time a value has been
	/// drawn three times.
	/// </summary>
	int maxrand = 9;
	/// <summary>
	/// Mode switch read throughout: 0 and 1 use the same-colour win test, 2 the no-repeat test, -1
	/// and -2 the guided Discover flow, 3 the timed challenge. Its value also selects the
	/// PlayerPrefs keys for saves and scores.
	/// </summary>
	public int modedejeu = 1;
	[Header("Other")]
	public Transform cameraPivot;
	public Camera camera;
	Vector2 initTouchPos;
	public Text txtFelicitation;
	public Text [] txtHighScore = new Text[3];
	public Text txtDiscoverLevel;
	public Animator [] anim = new Animator[7];
	bool aGagnee;
	Vector2 touchDelta;
	Quaternion beganRotationCube;
	public Transform littleCube;
	/// <summary>
	/// Indexed by value - 1; index 9 is the neutral partner, so a cube shows either a colour over
	/// textureStyle[9] or a texture over couleurStyle[9].
	/// </summary>
	public Color [] couleurStyle = new Color[10];
	public Texture [] textureStyle = new Texture[10]; // Ordre 1:bleu | 2:jaune | 3:rose | 4:orange | 5:rouge | 6:vert | 7:corvine | 8&10: eau | 9: filigrane
	[Header("Menu")]
	public Text txtNombreDeCoup;
	public RectTransform panelMenuChoice;
	int currentMenuChoiceLevel;
	float timer;
	[Header("Discover")]
	int currentStep = 0;
	public Text txtDiscoverCurrentLevel;
	public Text txtButtonDiscover;
	public Transform fleche;
	public Text txtDescription;
	bool isPlayingBendCurveDiscover;
	bool aDejaJoue = false;
	public Text txtWaitTomorow;
	public Text txtLevelDifficulty;
	public Text txtTimeLeft;
	public Text txtCurrentLevel;
	/// <summary>
	/// Seconds left in the running challenge, decremented by countTimeLeft and written to
	/// "TimeLeftDefi" by goToMenu.
	/// </summary>
	float currentTimeLeft = 300;
	/// <summary>
	/// Starting time for a fresh challenge, also shown when no remaining time has been saved yet.
	/// </summary>
	float timeLeftDefiMax = 10;
	IEnumerator coroutineCountTimeLeftDefi;
	Animator animPanelFailDefi;
	/// <summary>
	/// Set when playDefi closes the fail panel, so that the same release is not taken as a push;
	/// Update clears it on the next eligible frame.
	/// </summary>
	bool hasPanelDisplayed;
	public Text txtFPS;
	public Text txtNeurones;
	public Image imgFlecheDroite;
	public Image imgFlecheGauche;
	/// <summary>
	/// Set by creerDefi; it forces a solved layout for the current mode and stops aGagner from ever
	/// reporting a win.
	/// </summary>
	bool isCreatingChalange;
	Vector3 cubeForCurve = new Vector3(0,0,0);
	float initDistanceEntreDoights;
	float endDistanceEntreDoights;
	bool isTouchCountDeuxDoights;
	/// <summary>
	/// True only while two fingers are down and have spread more than 50 px; animAllCube then
	/// spaces slots 5 units apart so the inner cube can be seen.
	/// </summary>
	bool isEclate;
	bool isSliding;
	bool level3OK;
	/// <summary>
	/// Permutation of six face indices for the small orientation cube; littleCubeFace cycles four
	/// entries per rotation and displays entries 0, 1 and 4 as letters.
	/// </summary>
	int [] littleCubePlacement = {0,1,2,3,4,5};
	string alphabet = "ABCDEF";
	string strDefi = "777555222666111999888333444";
	/// <summary>
	/// Challenge table. In each entry the first 27 digits are slot values in i,j,k order, and
	/// recupererPartie reads the digits at indexes 28, 31 and 34 as mode, stroke budget and
	/// difficulty 1..5. For example, the first entry gives mode 0, 4 strokes and difficulty 1,
	/// shown as "Easy".
	/// </summary>
	string [] strLevelDefi = {"211122333111222333111222333(0)(4)(1)",
							  "422244777666333888999111555(1)(4)(1)",
							  "123231312111222333321132213(0)(4)(1)",
							  "327984651468135792519276384(2)(1)(1)",
							  "211222233111122333111322333(0)(4)(4)",
							  "111322133211222333111222333(0)(3)(1)",
							  "111222333211222133211332133(0)(4)(1)",
							  "111222333111222333131221323(0)(2)(2)",
							  "111223331112222331112223333(0)(4)(3)",
							  "113122233113122233113122233(0)(6)(3)",
							  "311122333111222233211322133(0)(3)(2)",
							  "311322233111122333211222133(0)(3)(3)",
							  "231112233111222233311122333(0)(7)(3)",
							  "333122233111122233111122233(0)(8)(3)",
							  "111222133211322333111222333(0)(2)(1)",
							  "131212323111222333111222333(0)(4)(2)",
							  "111222333111122233321312323(0)(6)(4)",
							  "111122233131322133311222233(0)(6)(5)",
							  "211822133444355666777588999(1)(2)(1)",
							  "111822333644425656777588999(1)(4)(3)",
							  "113322123444555666777888999(1)(5)(2)",
							  "111322233444555666777888999(1)(5)(3)",            
							  "111282333464455626777858999(1)(3)(3)",		
							  "171218383434452626767855999(1)(6)(5)",		
							  "171222333414545656767888999(1)(2)(1)",		
							  "113221899464545332977788656(1)(6)(3)",		
							  "123123123444555666777888999(1)(4)(4)",		
							  "111582333444582666777582999(1)(4)(4)",		
							  "312123639444555961777888296(1)(4)(3)",		
							  "112223733441555666774888999(1)(3)(2)",		
							  "111222733444555666377888999(1)(6)(4)",		
							  "327984165468135792519276843(2)(1)(1)",		
							  "327984351468135692519276784(2)(2)(3)",		
							  "427984651568135792831976243(2)(3)(4)",		
							  "127874965468185392519236743(2)(5)(5)",		
							  "367478651498195792125236843(2)(4)(5)",		
							  "329986653467134791518275842(2)(3)(5)",		
							  "327984751468135892219376564(2)(3)(4)",		
							  "327984751468135392219876654(2)(3)(4)",		
							  "627184195468235279519376384(2)(4)(5)",		
							  "367284651498593792125176843(2)(4)(4)",		
							  "327984652468135793119576284(2)(3)(5)",		
							  "317984651742835192956276843(2)(4)(5)"};
	/// <summary>
	/// Undo buffer of the last five pushes, each stored as its inverse; indiceMouvement is the
	/// number of valid entries.
	/// </summary>
	MovementLine [] mouvementLine = new MovementLine[5];
	int indiceMouvement;
	public GameObject faceSurbrillance;
	/// <summary>
	/// Kept so that lanceBendCurveDiscover can stop a running tutorial wrap before starting the
	/// next one.
	/// </summary>
	IEnumerator coroutineBendCurveDiscover;
	float timerSlide;
	/// <summary>
	/// Kept so that lanceRotateCamera can stop the previous easing before starting a new one.
	/// </summary>
	IEnumerator coroutineRotateCamera;
	/// <summary>
	/// One cube's current slot coordinates plus its value.
	/// </summary>
	public class VectorCouleur{
		public int couleur;
		public int x;
		public int y;
		public int z;
		public VectorCouleur(int parx,int pary,int parz,int col){
			couleur = col;
			x = parx;
			y = pary;
			z = parz;
		}
	}
	/// <summary>
	/// One recorded push: axis letter, direction '+' or '-', and the two coordinates that pick the
	/// row on that axis.
	/// </summary>
	private class MovementLine{
		public char axe;
		public char sens;
		public int xHit;
		public int yHit;
		public MovementLine(char parAxe, char parSens, int parXHit, int parYHit){
			axe = parAxe;
			sens = parSens;
			xHit = parXHit;
			yHit = parYHit;
		}
	}
	/// <summary>
	/// initialisation must run before initialisationPartie, because the latter positions and
	/// colours the cube GameObjects that the former creates.
	/// </summary>
	void Start(){
		initialisation();
		initialisationPartie();
		anim[3].SetBool("Display",true);
		anim[4].SetBool("Display",false);
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 3; j++) {
				// Nine planes per face, 54 in all, named axis + two coordinates + sign. pushLine
				// parses these four characters; for example, "z12-" is the z- face plane at x=1,
				// y=2, pushing the row x=1, y=1..2 toward decreasing z.
				Instantiate (planePrefab, new Vector3 (i, j, -0.5f), Quaternion.Euler (-90, 0, 0)).name = "z" + i + j + "-";
				Instantiate (planePrefab, new Vector3 (i, j, 2.5f), Quaternion.Euler (90, 0, 0)).name = "z" + i + j + "+";
				Instantiate (planePrefab, new Vector3 (i, -0.5f, j), Quaternion.Euler (180, 0, 0)).name = "y" + i + j + "-";
				Instantiate (planePrefab, new Vector3 (i, 2.5f, j), Quaternion.Euler (0, 0, 0)).name = "y" + i + j + "+";
				Instantiate (planePrefab, new Vector3 (-0.5f, i, j), Quaternion.Euler (0, 0, 90)).name = "x" + i + j + "-";
				Instantiate (planePrefab, new Vector3 (2.5f, i, j), Quaternion.Euler (0, 0, -90)).name = "x" + i + j + "+";
			}
		}
		txtFelicitation.text = "Félicitation";
		fleche.transform.position = new Vector3(10000,0,0);
		txtDescription.enabled = false;
		for (int i = 0; i < 3; i++) {
			// High scores are stored per mode under keys "0HighScore", "1HighScore" and
			// "2HighScore".
			if (PlayerPrefs.HasKey (i + "HighScore")) {
				txtHighScore [i].text = "Best score : " + PlayerPrefs.GetInt (i + "HighScore") + " strokes";
			} else {
				txtHighScore [i].text = string.Empty;
			}
	
		}
		// On first launch the key is written and the player is sent straight into the tutorial.
		if (!PlayerPrefs.HasKey ("FirstTime")) {
			PlayerPrefs.SetInt ("FirstTime", 1);
			goToGame (-1, true);
		}
		if (PlayerPrefs.HasKey ("Neurones")) {
			txtNeurones.text = string.Empty + PlayerPrefs.GetInt ("Neurones");
		}
		else{
			PlayerPrefs.SetInt("Neurones",0);
		}
		txtWaitTomorow.enabled = false;
		txtLevelDifficulty.text = string.Empty;
		isCreatingChalange = false;
		faceSurbrillance.transform.position = Vector3.zero;
		timerSlide = 0;
		// Lookups by object name, so the scene must contain objects with exactly these names.
		txtTimeLeft = GameObject.Find ("Text Time Left").GetComponent<Text>();
		txtTimeLeft.text = string.Empty;
		animPanelFailDefi = GameObject.Find("Panel Fail Defi").GetComponent<Animator>();
		// GetInt returns 0 for a missing key, so a fresh install shows "Level 1".
		txtCurrentLevel.text = "Level " + (PlayerPrefs.GetInt("indiceDefi") + 1);
	}
	/// <summary>
	/// eclatement must run before slide, because slide skips its work while eclatement has flagged
	/// a two-finger gesture. A push is allowed only when eclatement reports no pinch this frame or
	/// the previous one.
	/// </summary>
	void Update(){
		if (isPlaying) {
			bool aTesteDeuxDoights = eclatement();
			distSliding = slide ();
			if (aTesteDeuxDoights && !isEclate) {
				if (distSliding < 10 && hasPlayed && !aGagnee && !hasPanelDisplayed) {
					pushLine ();
				}
				if (hasPanelDisplayed) {
					hasPanelDisplayed = false;
				}
			}
			// hasPlayed is false on the first frame of play, so that frame never registers a push.
			if (!hasPlayed)
				hasPlayed = true;
			// Eases the camera toward its fixed play pose by a deltaTime * 5 fraction each frame.
			camera.transform.localPosition = Vector3.Slerp(camera.transform.localPosition,new Vector3(-4.4f,3.4f,-4.5f),Time.deltaTime * 5);
			camera.transform.localRotation = Quaternion.Slerp(camera.transform.localRotation,Quaternion.Euler(new Vector3(30,45,359)),Time.deltaTime * 5);
		} else {
			hasPlayed = false;
		}
		// Cubes animate only for 3 seconds after timer is reset; pushes, pinches and mode changes
		// reset it to restart the easing.
		if (timer < 3) {
			animAllCube ();
		}
		timer += Time.deltaTime;
		// Keyboard path: a 90° turn, the matching letter update on the small cube, then camera
		// easing, the same steps slide performs for a swipe.
		if (Input.GetKeyUp ("right")) {
			rotationCube.Rotate (new Vector3 (0, -90, 0));
			littleCubeFace('y',1);
			lanceRotateCamera();
		} else if (Input.GetKeyUp ("left")) {
			rotationCube.Rotate (new Vector3 (0, 90, 0));
			littleCubeFace('y',-1);
			lanceRotateCamera();
		} else if (Input.GetKeyUp ("up")) {
			rotationCube.Rotate (new Vector3 (-90, 0, 0));
			littleCubeFace('x',1);
			lanceRotateCamera();
		} else if (Input.GetKeyUp ("down")) {
			rotationCube.Rotate (new Vector3 (90, 0, 0));
			littleCubeFace('x',-1);
			lanceRotateCamera();
		}
	}
	/// <summary>
	/// Eases the camera pivot toward the cube's rotation by a deltaTime * 8 fraction until it is
	/// within 0.5°, then snaps to it exactly.
	/// </summary>
	IEnumerator rotateCamera(){
		while (Quaternion.Angle (cameraPivot.rotation, rotationCube.rotation) > 0.5f) {
			cameraPivot.rotation = Quaternion.Slerp (cameraPivot.rotation, rotationCube.rotation, Time.deltaTime * 8);
			yield return null;
		}
		cameraPivot.rotation = rotationCube.rotation;
		yield return null;
	}
	/// <summary>
	/// Stops any running easing first, so two coroutines never fight over cameraPivot.
	/// </summary>
	void lanceRotateCamera(){
		if (coroutineRotateCamera != null)
			StopCoroutine (coroutineRotateCamera);
		coroutineRotateCamera = rotateCamera();
		StartCoroutine (coroutineRotateCamera);
	}
	/// <summary>
	/// Snaps each Euler angle to the nearest multiple of 45: 100 becomes round(2.22)*45 = 90, and
	/// 170 becomes round(3.78)*45 = 180.
	/// </summary>
	Vector3 valueOfVector(Vector3 vector){
		vector.x = Mathf.Round(vector.x/45)*45;
		vector.y = Mathf.Round(vector.y/45)*45;
		vector.z = Mathf.Round(vector.z/45)*45;
		return vector;
	}
	/// <summary>
	/// Spawns the 27 cubes in a spread grid: (i - 1) * 5 + 1 gives -4, 1 and 6 for i = 0, 1, 2.
	/// </summary>
	void initialisation(){
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 3; j++) {
				for (int k = 0; k < 3; k++) {
					cube [i, j, k] = Instantiate (cubePrefab, new Vector3 ((i - 1) * 5 + 1, (j - 1) * 5 + 1, (k - 1) * 5 + 1), Quaternion.identity);
					cube [i, j, k].transform.parent = transform;
				}
			}
		}
	}
	/// <summary>
	/// For play modes outside the tutorial and the challenge, deals a new random layout, resets
	/// strokes and puts every cube back in its own slot; the other modes are routed to goToGame or
	/// recupererDefi instead.
	/// </summary>
	public void initialisationPartie(){
		isEclate = false;
		if (modedejeu != -1 && modedejeu != -2 && !level3OK) {
			indiceMouvement = 0;
			maxrand = 9;
			// A fresh pool: every count is 0 and every value 1..9 is available.
			tabtemp = new int[10,2];
			for (int x = 1; x <= 9; x++) {
				tabtemp [x, 0] = 0;
				tabtemp [x, 1] = x;
			}
			nombreDeCoup = 0;
			txtNombreDeCoup.text = string.Empty + nombreDeCoup;
			txtNombreDeCoup.color = Color.white;
			if (isPlaying)
				anim [0].SetInteger ("Display", 1);
			for (int i = 0; i < 3; i++) {
				for (int j = 0; j < 3; j++) {
					for (int k = 0; k < 3; k++) {
						cube [i, j, k].transform.position = new Vector3 ((i - 1) * 5 + 1, (j - 1) * 5 + 1, (k - 1) * 5 + 1);
						// The integer overload of Random.Range excludes maxrand, so only indexes
						// 1..maxrand - 1 are drawn.
						int randindex = UnityEngine.Random.Range (1, maxrand);
						int val = tabtemp [randindex, 1];
						tabtemp [val, 0]++;
						if (tabtemp [val, 0] > 3) {
							Debug.Log ("erreur d'algorithme de generation de cube");
						}
						// Once a value has been drawn three times, its pool index takes the value
						// at index maxrand and the bound shrinks, so that value cannot be drawn
						// again.
						if (tabtemp [val, 0] == 3) {
							tabtemp [randindex, 1] = tabtemp [maxrand, 1];
							maxrand--;

						}
						// Modes 0 and below fold the nine values into three: 1..3 become 1, 4..6
						// become 2 and 7..9 become 3. For example, a drawn 5 becomes 2.
						if (modedejeu <= 0) {
							//facile
							if (val < 1+3) {
								val = 1;
							} else if (val < 1+3+3) {
								val = 2;
							} else {
								val = 3;
							}
						}
						cube [i, j, k].transform.name = "cube " + i + j + k + "-" + val;
						// Mode 2 and the -2 tutorial show values as textures on the neutral
						// colour; all other modes show colours on the neutral texture.
						if (modedejeu != 2 && modedejeu != -2) {
							cube [i, j, k].GetComponent<Renderer> ().material.color = couleurStyle[val-1];
							cube [i, j, k].GetComponent<Renderer> ().material.mainTexture = textureStyle[9];
						} else {
							cube [i, j, k].GetComponent<Renderer> ().material.mainTexture = textureStyle[val-1];
							cube [i, j, k].GetComponent<Renderer> ().material.color = couleurStyle[9];
						}
						// Each cube starts in the slot matching its own index, so savePosition and
						// couleurCube agree at the start.
						savePosition [i, j, k] = new VectorCouleur (i, j, k, val);
						couleurCube [i, j, k] = val;
					}
				}
			}
		} else {
			// The tutorial restarts from its first step through goToGame, which reloads the guided
			// layout.
			if (modedejeu == -1) {
				anim[2].SetBool("Display",false);
				currentStep = 0;
				txtDiscoverCurrentLevel.text = string.Empty;
				goToGame (-1, true);
			} else if(modedejeu == -2){
				txtDescription.enabled = false;
				goToGame (2, true);
			}
			else if(level3OK){
				txtNombreDeCoup.color = Color.white;
				recupererDefi();
			}
		}
	}
	/// <summary>
	/// Rebuilds the current challenge from the table at the saved index rather than from a saved
	/// layout. The rendering style comes from the stored challenge mode, and the stroke count comes
	/// from the saved budget.
	/// </summary>
	void recupererDefi(){
		string strRecup = strLevelDefi[PlayerPrefs.GetInt("indiceDefi")];
		int levelDefi = PlayerPrefs.GetInt("DefiLevel");
		int indiceRecup = 0;
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 3; j++) {
				for (int k = 0; k < 3; k++) {
					// Each character is parsed as one digit, giving 27 values for the 27 slots in
					// i,j,k order.
					int valInt = (int.Parse(string.Empty + strRecup[indiceRecup]));
					couleurCube [i, j, k] = valInt;
					indiceRecup++;
					if(levelDefi != 2){
						cube[i,j,k].GetComponent<Renderer>().material.color = couleurStyle[valInt-1];
						cube[i,j,k].GetComponent<Renderer>().material.mainTexture = textureStyle[9];
					} else {
						cube[i,j,k].GetComponent<Renderer>().material.mainTexture = textureStyle[valInt-1];
						cube[i,j,k].GetComponent<Renderer>().material.color = couleurStyle[9];
					}
					savePosition[i,j,k] = new VectorCouleur(i,j,k,valInt);
				}
			}
		}
		nombreDeCoup = PlayerPrefs.GetInt ("DefiNombreDeCoup");
		txtNombreDeCoup.text = string.Empty + nombreDeCoup;
		if (PlayerPrefs.HasKey ("TimeLeftDefi")) {
			txtTimeLeft.text = string.Empty + PlayerPrefs.GetFloat ("TimeLeftDefi");
		} else {
			txtTimeLeft.text = string.Empty + timeLeftDefiMax;
		}

	}
	/// <summary>
	/// Counts down once per frame. Above 60 seconds it shows whole minutes (150 s shows "2 min
	/// left"), otherwise whole seconds. The text stays empty while the fail panel is up or outside
	/// a challenge. At zero it opens the fail panel and records when this happened.
	/// </summary>
	IEnumerator countTimeLeft(){
		while (currentTimeLeft > 0) {
			currentTimeLeft -= Time.deltaTime;
			if(!animPanelFailDefi.GetBool("Display") && level3OK){
				if(currentTimeLeft > 60){
					txtTimeLeft.text = string.Empty + (int)(currentTimeLeft/60) + " min left";
				}
				else if (currentTimeLeft <= 0){
					txtTimeLeft.text = "Time out";
				}
				else{
					txtTimeLeft.text = string.Empty + (int)currentTimeLeft + " s";
				}
			}
			else{
				txtTimeLeft.text = string.Empty;
			}
			yield return null;
		}
		Debug.Log("Time left over !");
		animPanelFailDefi.SetBool("Display",true);
		PlayerPrefs.SetInt("panelDefiDisplay", 1);
		// Stored as minutes since midnight: 14:30 gives 30 + 14 * 60 = 870.
		PlayerPrefs.SetInt ("HourWhenFailDefi", System.DateTime.Now.Minute + System.DateTime.Now.Hour * 60);
		PlayerPrefs.SetString ("DateWhenFailDefi", System.DateTime.Now.Date.ToString());
		yield return null;
	}
	bool isTimeToWaitDone(){
		// Builds the time and date the same way countTimeLeft stores them, so the two values
		// compare directly.
		int timeNow = System.DateTime.Now.Minute + System.DateTime.Now.Hour * 60;
		string strDateNow =  System.DateTime.Now.Date.ToString();
		if (!PlayerPrefs.HasKey("HourWhenFailDefi")){
			return true;
		}
		Debug.Log("Hour when fail : " + PlayerPrefs.GetInt("HourWhenFailDefi") + " min | " + timeNow + " min");
		if(strDateNow != PlayerPrefs.GetString("DateWhenFailDefi")){
			return true;
		}
		if(PlayerPrefs.GetInt("HourWhenFailDefi") < timeNow){
			return true;
		}
		return true;
	}
	public void watchVideo(){
		Debug.Log ("Watch a video");
	}
	/// <summary>
	/// State 0 is a completed ad and returns to the menu; 1 (skipped) and 2 (failed) only log.
	/// </summary>
	public void endAds(int state){
		switch (state) {
		case 0:
			Debug.Log("Main : The ad was successfully shown.");
			goToMenu();
			break;
		case 1:
			Debug.Log("Main : The ad was skipped before reaching the end.");
			break;
		case 2:
			Debug.LogError("Main : The ad failed to be shown.");
			break;
		}
	}
	/// <summary>
	/// Runs only when a positive "Coins" value exists. It clears the saved fail-panel flag before
	/// goToGame, so recupererPartie starts the countdown.
	/// </summary>
	public void playDefi(){
		if (PlayerPrefs.HasKey ("Coins")&&PlayerPrefs.GetInt ("Coins") > 0) {
			hasPanelDisplayed = true;
			StartCoroutine(waitForHidePanelFailDefi());
			PlayerPrefs.SetInt("panelDefiDisplay",0);
			goToGame (3, true);
		}
	}
	/// <summary>
	/// The 0.3 s delay lets the panel's hide happen after the button release has been handled.
	/// </summary>
	IEnumerator waitForHidePanelFailDefi(){
		yield return new WaitForSeconds(0.3f);
		animPanelFailDefi.SetBool ("Display", false);
	}
	/// <summary>
	/// Picks a 27-digit source string for the level, then colours the cubes and resets their slots
	/// from it. A level with no saved layout, other than -1, -2 and 3, falls back to a fresh random
	/// deal.
	/// </summary>
	void recupererPartie(int level){
		level3OK = false;
		if (PlayerPrefs.HasKey (level+"") || level == -1 || level == 3 || level == -2) {
			string strRecup = string.Empty;
			int numDefiLevel = 0;
			// Each tutorial layout is chosen by step. Step -2 loads the 3-colour layout and moves
			// to -1; any unlisted step loads the first layout and moves to -7.
			if (level == -1) {
				if(currentStep == 4){
					strRecup = "777551222666181999884335443";
				}
				else if(currentStep == 9){
					strRecup = "327984651468135792519276843";
				}
				else if(currentStep == -2){
					strRecup = "311111111233333333222222122";
					currentStep = -1;
				} else {
					strRecup = "222222122222222222222222222";
					currentStep = -7;
				}
			} else if (level == -2) {
				strRecup = "327984651468135792519276843";
			} else if (level == 3) {
				//cette zone contient tout le systeme du challenge 
				int defiLevelDifficulty = 0;
				// A new challenge starts when the last one was solved or its time ran out;
				// otherwise the saved one is resumed.
				if(PlayerPrefs.GetInt("DefiDone") == 1 || PlayerPrefs.GetFloat("TimeLeftDefi") <= 0){
					if(isTimeToWaitDone()){
						anim[7].SetBool("Display",false);
						PlayerPrefs.SetInt("Today",System.DateTime.Now.Day);
						int indiceDefi = 0;
						if(PlayerPrefs.GetInt("DefiDone") == 1){
							int indiceTempo = System.DateTime.Now.Day + System.DateTime.Now.Month*32 + System.DateTime.Now.Year*365;
							// The next index is the stored one plus one, or 0 when nothing is
							// stored, and the modulo wraps past the last entry back to 0.
							if(PlayerPrefs.HasKey("indiceDefi")){
								indiceTempo = PlayerPrefs.GetInt("indiceDefi") + 1;
							}
							else{
								indiceTempo = 0;
							}
							indiceDefi = indiceTempo % strLevelDefi.Length;
							strRecup = strLevelDefi[indiceDefi];
						}
						else{
							indiceDefi = PlayerPrefs.GetInt("indiceDefi") % strLevelDefi.Length;
							strRecup = strLevelDefi[indiceDefi];
						}

						// Fixed digit positions inside the entry's three bracketed groups,
						// matching the table format.
						nombreDeCoup = int.Parse(string.Empty + strLevelDefi[indiceDefi][31]);
						numDefiLevel = int.Parse(string.Empty + strLevelDefi[indiceDefi][28]);
						defiLevelDifficulty = int.Parse(string.Empty + strLevelDefi[indiceDefi][34]);
						// The challenge runs under its embedded mode, so rendering and the win
						// test follow that mode while level3OK marks the game as a challenge.
						modedejeu = numDefiLevel;

						txtNombreDeCoup.text = string.Empty + nombreDeCoup;
						txtNombreDeCoup.color = Color.white;
						PlayerPrefs.SetInt("indiceDefi",indiceDefi);
						PlayerPrefs.SetInt("DefiNombreDeCoup",nombreDeCoup);
						PlayerPrefs.SetInt("DefiLevel",numDefiLevel);
						PlayerPrefs.SetInt("DefiLevelDifficulty",defiLevelDifficulty);
						PlayerPrefs.SetInt("DefiDone",0);
						txtTimeLeft.text = string.Empty + timeLeftDefiMax;
						currentTimeLeft = timeLeftDefiMax;
						coroutineCountTimeLeftDefi = countTimeLeft();
						// The countdown is created either way, but it is started only when the
						// fail panel is not flagged as showing.
						if(PlayerPrefs.GetInt("panelDefiDisplay") == 0){
							StartCoroutine(coroutineCountTimeLeftDefi);
						}
						Debug.Log("On fait un nouveau defi");
					}
					else{
						// While the wait check blocks a new challenge, the fail panel is shown and
						// play stops before any layout is loaded.
						animPanelFailDefi.SetBool("Display",true);
						PlayerPrefs.SetInt("panelDefiDisplay", 1);
						isPlaying = false;
						return ;
					}
					
				}
				else{
					// Resumes from the layout saveCube stored under key "3", with its stroke count
					// and remaining time.
					strRecup = PlayerPrefs.GetString(level + "");
					Debug.Log ("On reprend le défi : " + strRecup);
					modedejeu = PlayerPrefs.GetInt("DefiLevel");
					nombreDeCoup = PlayerPrefs.GetInt ("currentDefiNombreDeCoup");
					txtNombreDeCoup.text = string.Empty + nombreDeCoup;
					currentTimeLeft = PlayerPrefs.GetFloat("TimeLeftDefi");
					coroutineCountTimeLeftDefi = countTimeLeft();
					StartCoroutine(coroutineCountTimeLeftDefi);
				}
				string [] tabResDefiLevel = {"Easy","Medium","Hard","Very Hard","Very Very Hard !"};
				Debug.Log("DefiLevelDifficulty : " + PlayerPrefs.GetInt("DefiLevelDifficulty"));
				// Difficulty 1..5 maps to names at index 0..4.
				txtLevelDifficulty.text = tabResDefiLevel[PlayerPrefs.GetInt("DefiLevelDifficulty")-1];
				level3OK = true;
			}
			else { //récupérer une partie non issue d'un defi
				strRecup = PlayerPrefs.GetString(level+"");
			}
			//le cas d'un challenge
			if (isCreatingChalange) {
				switch (modedejeu) {
				case 0:
					strRecup = "111222333111222333111222333";
					break;
				case 1:
					strRecup = "111222333444555666777888999";
					break;
				case 2:
					strRecup = "327984651468135792519276843";
					break;
				}
			}
			int indiceRecup = 0;
			for (int i = 0; i < 3; i++) {
				for (int j = 0; j < 3; j++) {
					for (int k = 0; k < 3; k++) {
						int valInt = (int.Parse(string.Empty + strRecup[indiceRecup]));
						couleurCube [i, j, k] = valInt;
						indiceRecup++;
						if(modedejeu != 2 && modedejeu != -2){
							cube[i,j,k].GetComponent<Renderer>().material.color = couleurStyle[valInt-1];
							cube[i,j,k].GetComponent<Renderer>().material.mainTexture = textureStyle[9];
							//ajout d'un dernier niveau d'aprentissage
							if(level == -1 && currentStep != 4 && currentStep != -1 && currentStep != -7){
								cube[i,j,k].GetComponent<Renderer>().material.mainTexture = textureStyle[valInt-1];
								cube[i,j,k].GetComponent<Renderer>().material.color = couleurStyle[9];
							}
						} else {
							cube[i,j,k].GetComponent<Renderer>().material.mainTexture = textureStyle[valInt-1];
							cube[i,j,k].GetComponent<Renderer>().material.color = couleurStyle[9];
						}
						savePosition[i,j,k] = new VectorCouleur(i,j,k,valInt);
					}
				}
			}

		} else {
			timer = 0;
			initialisationPartie();
		}
	}
	/// <summary>
	/// Returns false while two fingers are down and on the frame they lift, otherwise true. It
	/// records the finger gap on the first two-finger frame, and a later gap more than 50 px wider
	/// sets isEclate. The gesture also keeps timer at 0 so the cubes keep easing into the spread
	/// layout.
	/// </summary>
	bool eclatement(){
		if(Input.touchCount == 2){
			if (!isTouchCountDeuxDoights) {
				initDistanceEntreDoights = Vector2.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position);
			}
			isTouchCountDeuxDoights = true;
			endDistanceEntreDoights = Vector2.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position);
			txtFPS.text = "inti : " + initDistanceEntreDoights + " | end : " + endDistanceEntreDoights;
			if(endDistanceEntreDoights - initDistanceEntreDoights > 50){
				isEclate = true;
			}
			timer = 0;
			isSliding = false;
			return false;
		}
		else{
			if(isTouchCountDeuxDoights){
				isTouchCountDeuxDoights = false;
				return false;
			}
		}
		isEclate = false;
		return true;
	}
	/// <summary>
	/// Began records the start point and the snapped base rotation. Moved previews a turn from that
	/// base at 3 px per degree. Ended snaps back to the base, then applies a 90° (or 45°) turn if
	/// the drag passed 30 px, and returns the drag length.
	/// </summary>
	int slide(){
		if(Input.touchCount == 1 && !isTouchCountDeuxDoights){
			switch(Input.GetTouch(0).phase){

			case TouchPhase.Began:
			{
				initTouchPos = Input.GetTouch(0).position;
				Vector3 verif = valueOfVector(rotationCube.rotation.eulerAngles);
				int num = 45;
				// Only a rotation whose snapped angles are whole multiples of 45 becomes the new
				// base; otherwise the previous base stays.
				if(((int)verif.x)%num <1 && ((int)verif.x)%num >-1 && ((int)verif.y)%num <1  && ((int)verif.y)%num >-1 && ((int)verif.z)%num <1 && ((int)verif.z)%num >-1){
					beganRotationCube = rotationCube.rotation;
				}
				else{
					Debug.Log("fail : " + verif);
					txtFPS.text = "fail : " + verif;
				}
				timerSlide = 0;
				isSliding = true;
				return -1;
			}
			case TouchPhase.Moved:
			{
				touchDelta = Input.GetTouch(0).position - initTouchPos;
				// 3 px per degree: a 90 px vertical drag previews a 30° turn.
				int _decalage = 3;
				// A mostly vertical drag on the left half of the screen, during play, rolls around
				// z; elsewhere it pitches around x. A mostly horizontal drag always yaws around y.
				if(Mathf.Abs(touchDelta.x) < Mathf.Abs(touchDelta.y)){
					if(modeTurnCube){
						if(initTouchPos.x < (Screen.width/2) && isPlaying){
							rotationCube.rotation = beganRotationCube * Quaternion.Euler(new Vector3(0,0,touchDelta.y/_decalage));
						}
						else{
							rotationCube.rotation = beganRotationCube * Quaternion.Euler(new Vector3(-touchDelta.y/_decalage,0,0));
						}						
					} else {
						// After a 45° yaw toggle, vertical drags tilt diagonally, with the y sign
						// flipped by drag direction so the tilt stays on one diagonal.
						if(touchDelta.y > 0){
							rotationCube.rotation = beganRotationCube * Quaternion.Euler(
							new Vector3(-((touchDelta.y/_decalage)/2),-((touchDelta.y/_decalage)/2),touchDelta.y/_decalage));
						} else {
							rotationCube.rotation = beganRotationCube * Quaternion.Euler(
							new Vector3(-((touchDelta.y/_decalage)/2),((touchDelta.y/_decalage)/2),touchDelta.y/_decalage));
						}
					}
				} else {
					rotationCube.rotation = beganRotationCube * Quaternion.Euler(new Vector3(0,touchDelta.x/_decalage,0));
				}
				lanceRotateCamera();
				return -1;
			}
			case TouchPhase.Ended:
			{
				if(isSliding){
					isSliding = false;
					touchDelta = Input.GetTouch(0).position - initTouchPos;
					float signX = Mathf.Sign(touchDelta.x);
					float signY = Mathf.Sign(touchDelta.y);
					touchDelta.x = Mathf.Abs(touchDelta.x);
					touchDelta.y = Mathf.Abs(touchDelta.y);
					// The base is snapped to 45° steps before it is restored, so float drift from
					// previews does not build up across swipes.
					beganRotationCube.eulerAngles = valueOfVector(beganRotationCube.eulerAngles);
					rotationCube.rotation = beganRotationCube;

					int _division = 90;
					// A held (over 0.2 s), mostly horizontal drag whose (dx / 3) / 2 lies between
					// 35 and 55, that is dx between 210 and 330 px, turns 45° instead of 90° and
					// toggles the diagonal mode. For example, dx = 270 gives 45.
					if(timerSlide>0.2f && touchDelta.x > touchDelta.y && (touchDelta.x/3)/2 > 35 && (touchDelta.x/3)/2<55){
						_division = 45;
						if(modeTurnCube){
							modeTurnCube = false;
						}
						else{
							modeTurnCube = true;
						}
					}
					if (touchDelta.x > touchDelta.y) {
						// Turns are applied only past 30 px and only during play; shorter releases
						// stay taps.
						if (touchDelta.x > 30 && isPlaying) {
							rotationCube.Rotate (new Vector3 (0, signX * _division, 0));
							lanceRotateCamera();
							littleCubeFace('y',(int)-signX);
						}
					} else {
						if (touchDelta.y > 30 && isPlaying) {
							if(modeTurnCube){
								if(initTouchPos.x < (Screen.width/2)){
									rotationCube.Rotate (new Vector3 (0, 0,signY * _division));
									lanceRotateCamera();
									littleCubeFace('z',(int)-signY);
								}
								else{
									rotationCube.Rotate (new Vector3 (-signY * _division, 0, 0));
									lanceRotateCamera();
									littleCubeFace('x',(int)signY);
								}
							}
							else{
								if(signY == 1){
									rotationCube.Rotate(new Vector3 (-45,-45,90));
								} else {
									rotationCube.Rotate(new Vector3 (45,-45,-90));
								}
								lanceRotateCamera();
								littleCubeFace('x',(int)-signX);
							}
						}
					}

					// Returns the length of the absolute delta, so Update sees a value of 10 or
					// more and skips the push for this release.
					return ((int)touchDelta.magnitude);
				}
				else{
					// A release with no slide in progress just restores the base rotation.
					rotationCube.rotation = beganRotationCube;
				}
				break;
			}
			}
			timerSlide += Time.deltaTime;
		}
		else{
			// With several fingers the preview is dropped back to the base; with none the
			// two-finger flag is cleared.
			if(Input.touchCount > 1){
				rotationCube.rotation = beganRotationCube;
			} else {
				isTouchCountDeuxDoights = false;
			}
		}
		return -1;
	}
	/// <summary>
	/// On release, casts a ray through Input.mousePosition, which Unity also drives from the
	/// primary touch. A tapped face plane is parsed into a push, while a tap on the small cube
	/// resets the view.
	/// </summary>
	void pushLine(){
		if (Input.GetMouseButtonUp (0)||(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended)) {
			if(distSliding < 10){
				timer = 0;
				RaycastHit hit;
				Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast (ray, out hit)) {
					if(hit.collider!=null && hit.collider.name != "Little Cube"){//Ici c'est un cube
						// Name characters 1 and 2 are the row's two coordinates, character 0 the
						// axis and character 3 the direction, as set when the planes were created
						// in Start.
						int xHit = (int)char.GetNumericValue (hit.transform.name [1]);
						int yHit = (int)char.GetNumericValue (hit.transform.name [2]);
						bool actionSurlaBonneSection = false;
						// The highlight is moved onto the tapped plane and its animation triggered
						// even when the push is then refused.
						faceSurbrillance.transform.position = hit.collider.transform.position;
						faceSurbrillance.transform.rotation = hit.collider.transform.rotation;
						faceSurbrillance.GetComponent<Animator>().SetTrigger("Display");
						// The tutorial accepts only the expected tap for the current step, and a
						// challenge refuses pushes while the fail panel is shown.
						if (modedejeu == -1) {
							actionSurlaBonneSection = pushLineDiscover (xHit, yHit, hit.transform.name [0], hit.transform.name [3]);
						} else if(level3OK) {
							actionSurlaBonneSection = !animPanelFailDefi.GetBool("Display");
						}
						// && binds before ||, so this reads as: a plain play mode, or an accepted
						// action while no tutorial wrap is animating.
						if (modedejeu != -2 && modedejeu != -1 && !level3OK || actionSurlaBonneSection && !isPlayingBendCurveDiscover) {
							moveCube(hit.transform.name [0], hit.transform.name [3], xHit, yHit);
							// Records the push after moving, so that undo can replay its inverse.
							sauverCoup(hit.transform.name [0], hit.transform.name [3], xHit, yHit);
							if (isPlaying) {	//compter les coups uniquement si le jeu est jouable
								if(!level3OK)
								{
									nombreDeCoup ++;
									txtNombreDeCoup.text = nombreDeCoup + string.Empty;
									txtNombreDeCoup.color = Color.white;
								}else{
									// A challenge spends its budget downward; a negative count
									// turns red, and aGagner then refuses the win.
									nombreDeCoup --;
									txtNombreDeCoup.text = nombreDeCoup + string.Empty;
									if(nombreDeCoup < 0){
										txtNombreDeCoup.color = Color.red;
									}else{
										txtNombreDeCoup.color = Color.white;
									}
								}
							}
						}
						GameObject.Find("Button Back").GetComponent<Image>().color = new Color(1,1,1);
					}
					else if(hit.collider.name == "Little Cube"){//Ici c'est le petit cube
						// Resets the cube to identity; entries 0, 1 and 4 of the identity
						// permutation show the letters A, B and E.
						rotationCube.rotation = Quaternion.identity;
						for (int i = 0; i < littleCubePlacement.Length; i++) {
							littleCubePlacement[i] = i;
						}
						littleCube.GetChild(0).GetComponent<TextMesh>().text = "A";
						littleCube.GetChild(1).GetComponent<TextMesh>().text = "B";
						littleCube.GetChild(2).GetComponent<TextMesh>().text = "E";
						lanceRotateCamera();
					}
					else{
						Debug.LogError("On a clické sur un collideur null !");
					}
				}
			}
		}
		// The win test runs after every call, whether or not a push happened.
		aGagnee = aGagner();
	}
	/// <summary>
	/// Shifts one row one slot. For axis x the row is y = xHit, z = yHit; for y it is x = xHit, z =
	/// yHit; for z it is x = xHit, y = yHit. '+' lowers each cube's coordinate along the axis, and
	/// the cube at 0 wraps to 2 through a bend animation; '-' does the reverse. couleurCube is
	/// rotated the same way.
	/// </summary>
	void moveCube(char axe, char sens, int xHit, int yHit){
		switch (axe) {
		case 'x':
			if (sens == '+') {
				for(int i = 0;i<3;i++){
					for(int j = 0;j<3;j++){
						for(int k = 0;k<3;k++){
							if(savePosition[i,j,k].y == xHit && savePosition[i,j,k].z == yHit){
								if(savePosition[i,j,k].x == 0){
									if (modedejeu != -1) {
										StartCoroutine(bendCurve(i,j,k, xHit,yHit, 'x', new Vector3(2,xHit,yHit)));
									} else {
										lanceBendCurveDiscover(i,j,k, xHit,yHit, 'x', new Vector3(2,xHit,yHit));
									}
								}
								else
									savePosition[i,j,k].x--;
							}
						}
					}
				}
				// Values in slots 0, 1, 2 = A, B, C become B, C, A, matching the
				// decrement-and-wrap of the cubes above.
				int couleurTemp = couleurCube[2,xHit,yHit];
				couleurCube[2,xHit,yHit] = couleurCube[0,xHit,yHit];
				couleurCube[0,xHit,yHit] = couleurCube[1,xHit,yHit];
				couleurCube[1,xHit,yHit] = couleurTemp;
			}
			else {
				for(int i = 0;i<3;i++){
					for(int j = 0;j<3;j++){
						for(int k = 0;k<3;k++){
							if(savePosition[i,j,k].y == xHit && savePosition[i,j,k].z == yHit){
								if(savePosition[i,j,k].x == 2){
									if (modedejeu != -1) {
										StartCoroutine(bendCurve(i,j,k, xHit,yHit, 'x', new Vector3(0,xHit,yHit)));
									} else {
										lanceBendCurveDiscover(i,j,k, xHit,yHit, 'x', new Vector3(0,xHit,yHit));
									}
								}
								else savePosition[i,j,k].x++;

							}
						}
					}
				}
				// The reverse cycle: A, B, C become C, A, B.
				int couleurTemp = couleurCube[0,xHit,yHit];
				couleurCube[0,xHit,yHit] = couleurCube[2,xHit,yHit];
				couleurCube[2,xHit,yHit] = couleurCube[1,xHit,yHit];
				couleurCube[1,xHit,yHit] = couleurTemp;
			}
			break;
		case 'y':
			if (sens == '+') {
				for(int i = 0;i<3;i++){
					for(int j = 0;j<3;j++){
						for(int k = 0;k<3;k++){
							if(savePosition[i,j,k].x == xHit && savePosition[i,j,k].z == yHit){
								if(savePosition[i,j,k].y == 0){
									if (modedejeu != -1) {
										StartCoroutine(bendCurve(i,j,k, xHit,yHit, 'y', new Vector3(xHit,2,yHit)));
									} else {
										lanceBendCurveDiscover(i,j,k, xHit,yHit, 'y', new Vector3(xHit,2,yHit));
									}
								}
								else savePosition[i,j,k].y--;
							}
						}
					}
				}
				int couleurTemp = couleurCube[xHit,2,yHit];
				couleurCube[xHit,2,yHit] = couleurCube[xHit,0,yHit];
				couleurCube[xHit,0,yHit] = couleurCube[xHit,1,yHit];
				couleurCube[xHit,1,yHit] = couleurTemp;
			}
			else{
				for(int i = 0;i<3;i++){
					for(int j = 0;j<3;j++){
						for(int k = 0;k<3;k++){
							if(savePosition[i,j,k].x == xHit && savePosition[i,j,k].z == yHit){
								if(savePosition[i,j,k].y == 2){
									if (modedejeu != -1) {
										StartCoroutine(bendCurve(i,j,k, xHit,yHit, 'y', new Vector3(xHit,0,yHit)));
									} else {
										lanceBendCurveDiscover(i,j,k, xHit,yHit, 'y', new Vector3(xHit,0,yHit));
									}
								}
								else savePosition[i,j,k].y++;

							}
						}
					}
				}
				int couleurTemp = couleurCube[xHit,0,yHit];
				couleurCube[xHit,0,yHit] = couleurCube[xHit,2,yHit];
				couleurCube[xHit,2,yHit] = couleurCube[xHit,1,yHit];
				couleurCube[xHit,1,yHit] = couleurTemp;
			}
			break;
		case 'z':
			if (sens == '+') {
				for(int i = 0;i<3;i++){
					for(int j = 0;j<3;j++){
						for(int k = 0;k<3;k++){
							if(savePosition[i,j,k].x == xHit && savePosition[i,j,k].y == yHit){
								if(savePosition[i,j,k].z == 0){
									if (modedejeu != -1) {
										StartCoroutine(bendCurve(i,j,k, xHit,yHit, 'z', new Vector3(xHit,yHit,2)));
									} else {
										lanceBendCurveDiscover(i,j,k, xHit,yHit, 'z', new Vector3(xHit,yHit,2));
									}
								}
								else savePosition[i,j,k].z--;

							}
						}
					}
				}
				int couleurTemp = couleurCube[xHit,yHit,2];
				couleurCube[xHit,yHit,2] = couleurCube[xHit,yHit,0];
				couleurCube[xHit,yHit,0] = couleurCube[xHit,yHit,1];
				couleurCube[xHit,yHit,1] = couleurTemp;
			}
			else{
				for(int i = 0;i<3;i++){
					for(int j = 0;j<3;j++){
						for(int k = 0;k<3;k++){
							if(savePosition[i,j,k].x == xHit && savePosition[i,j,k].y == yHit){
								if(savePosition[i,j,k].z == 2){
									if (modedejeu != -1) {
										StartCoroutine(bendCurve(i,j,k, xHit,yHit, 'z', new Vector3(xHit,yHit,0)));
									} else {
										lanceBendCurveDiscover(i,j,k, xHit,yHit, 'z', new Vector3(xHit,yHit,0));
									}
								}	
								else savePosition[i,j,k].z++;

							}
						}
					}
				}
				int couleurTemp = couleurCube[xHit,yHit,0];
				couleurCube[xHit,yHit,0] = couleurCube[xHit,yHit,2];
				couleurCube[xHit,yHit,2] = couleurCube[xHit,yHit,1];
				couleurCube[xHit,yHit,1] = couleurTemp;
			}
			break;
		}
	}
	/// <summary>
	/// Before the wrap, sets the cube's two off-axis coordinates to 1 if they sit on an edge,
	/// giving a brief target on the centre line. After a 0.003 s wait the target becomes the far
	/// end of the row.
	/// </summary>
	IEnumerator bendCurve(int i, int j, int k, int xHit, int yHit, char axe, Vector3 arrive){
		switch (axe) {
		case 'x':
			if(xHit == 2){
				savePosition[i,j,k].y = 1;
			} else if(xHit == 0){
				savePosition[i,j,k].y = 1;
			}
			if(yHit == 2){
				savePosition[i,j,k].z= 1;
			} else if(yHit == 0){
				savePosition[i,j,k].z= 1;
			}
			break;
		case 'y':
			if(xHit == 2){
				savePosition[i,j,k].x = 1;
			} else if(xHit == 0){
				savePosition[i,j,k].x= 1;
			}
			if(yHit == 2){
				savePosition[i,j,k].z= 1;
			} else if(yHit == 0){
				savePosition[i,j,k].z= 1;
			}
			break;
		case 'z':
			if(xHit == 2){
				savePosition[i,j,k].x = 1;
			} else if(xHit == 0){
				savePosition[i,j,k].x = 1;
			}
			if(yHit == 2){
				savePosition[i,j,k].y= 1;
			} else if(yHit == 0){
				savePosition[i,j,k].y = 1;
			}
			break;
		}
		yield return new WaitForSeconds(0.003f);
		savePosition[i,j,k].x = (int)arrive.x;
		savePosition[i,j,k].y = (int)arrive.y;
		savePosition[i,j,k].z = (int)arrive.z;
	}
	//test pour discover bend
	void lanceBendCurveDiscover(int i, int j, int k, int xHit, int yHit, char axe, Vector3 arrive){
		if (coroutineBendCurveDiscover != null)
			StopCoroutine (coroutineBendCurveDiscover);
		coroutineBendCurveDiscover = bendCurveDiscover (i, j, k, xHit, yHit, axe, arrive);
		StartCoroutine (coroutineBendCurveDiscover);
	}
	/// <summary>
	/// For any row except the centre one, parks the wrapping cube three slots outside the grid for
	/// 0.8 s. For example, an x-axis wrap to x = 2 targets x = 5 first. It then hands over to
	/// bendCurve. isPlayingBendCurveDiscover blocks pushes and undo during the wait.
	/// </summary>
	IEnumerator bendCurveDiscover(int i, int j, int k, int xHit, int yHit, char axe, Vector3 arrive){
		if (xHit != 1 || yHit != 1) {
			switch (axe) {
			case 'x':
				savePosition [i, j, k].x = (int)arrive.x + 3;
				savePosition [i, j, k].y = (int)arrive.y;
				savePosition [i, j, k].z = (int)arrive.z;
				break;
			case 'y':
				savePosition [i, j, k].x = (int)arrive.x;
				savePosition [i, j, k].y = (int)arrive.y - 3;
				savePosition [i, j, k].z = (int)arrive.z;
				break;
			case 'z':
				savePosition [i, j, k].x = (int)arrive.x;
				savePosition [i, j, k].y = (int)arrive.y;
				savePosition [i, j, k].z = (int)arrive.z - 3;
				break;
			}
		}
		isPlayingBendCurveDiscover = true;
		yield return new WaitForSeconds(0.8f);
		isPlayingBendCurveDiscover = false;
		StartCoroutine(bendCurve(i,j,k, xHit,yHit, axe, arrive));
	}
	/// <summary>
	/// Tutorial state machine: returns true only for the one tap expected at the current step, and
	/// moves the arrow, text and step on. Wrong taps return false, and on steps 3 and 8 they show
	/// "Nope !".
	/// </summary>
	bool pushLineDiscover(int xHit, int yHit, char axe, char plus){
		if(!isPlayingBendCurveDiscover){
			switch(currentStep){
			case -7:
				if(xHit == 0 && yHit == 0 && axe == 'y' && plus == '+'){
					txtDescription.text = string.Empty;
					StartCoroutine(moveFleche(new Vector3(-1,1,0),Quaternion.Euler(0,180,0)));
					txtDiscoverCurrentLevel.text = string.Empty;
					currentStep = -6;
					return true;
				}
				break;
			case -6:
				if(xHit == 1 && yHit == 0 && axe == 'x' && plus == '-'){
					txtDescription.text = string.Empty;
					StartCoroutine(moveFleche(new Vector3(1,3,0),Quaternion.Euler(0,180,90)));
					currentStep = -5;
					return true;
				}
				break;
			case -5:
				if(xHit == 1 && yHit == 0 && axe == 'y' && plus == '+'){
					txtDescription.text = string.Empty;
					StartCoroutine(moveFleche(new Vector3(-1,0,0),Quaternion.Euler(0,180,0)));
					currentStep = -4;
					return true;
				}
				break;
			case -4:
				if(xHit == 0 && yHit == 0 && axe == 'x' && plus == '-'){
					txtDescription.text = "Slide to turn cube";
					StartCoroutine(moveFleche(new Vector3(2,0,3),Quaternion.Euler(0,-90,0)));
					currentStep = -3;
					return true;
				}
				break;
			case -3:
				if(xHit == 2 && yHit == 0 && axe == 'z' && plus == '+'){
					txtDescription.text = string.Empty;
					currentStep = -2;
					anim[2].SetBool("Display",true);
					fleche.position = new Vector3(10000,0,0);
					txtDiscoverLevel.text = "Each cube move on a line";
					txtButtonDiscover.text = "go to 3 colors";
					return true;
				}
				break;
			case -2:
				return false;
			case -1:
				if(xHit == 2 && yHit == 0 && axe == 'y' && plus == '+' ){
					txtDescription.text = string.Empty;
					if(!isPlayingBendCurveDiscover){
						currentStep = 0;
					}
					return true;
				}
				break;
			case 0:
				if(xHit == 2 && yHit == 0 && axe == 'y' && plus == '+' ){
					txtDescription.text = string.Empty;
					currentStep = 1;
					return true;
				}
				break;
			case 1:
				if(xHit == 2 && yHit == 0 && axe == 'y' && plus == '+' ){
					currentStep = 3;
					fleche.position = new Vector3(1000,0,0);
					fleche.rotation = Quaternion.Euler(0,0,0);
					txtDescription.text = "Each layer have to be the same colors \n You have one stroke";
					return true;
				}
				break;
			case 3:
				if(xHit == 0 && yHit == 0 && axe == 'x' && plus == '-' ){
					currentStep = 4;
					fleche.position = new Vector3(10000,0,0);
					txtDescription.text = string.Empty;
					anim[2].SetBool("Display",true);
					txtDiscoverLevel.text = "Excellent !";
					txtButtonDiscover.text = "go to 9 colors";
					return true;
				}
				else{
					txtDescription.text = "Nope !";
					StartCoroutine(turnTextEmpty());
				}
				break;
			case 4:
				return false;
			case 5:
				currentStep = 6;
				txtDescription.text = "Don't forget the cube at the middle";
				txtDiscoverCurrentLevel.text = "9 Colors";
				StartCoroutine(moveFleche(new Vector3(1,1,-1),Quaternion.Euler(0,90,0)));
				return false;
			case 6:
				if(xHit == 1 && yHit == 1 && axe == 'z' && plus == '-' ){
					currentStep = 7;
					txtDescription.text = string.Empty;
					StartCoroutine(moveFleche(new Vector3(-1,1,2),Quaternion.Euler(0,180,0)));
					return true;
				}
				break;
			case 7:
				if(xHit == 1 && yHit == 2 && axe == 'x' && plus == '-' ){
					currentStep = 8;
					fleche.position = new Vector3(1000,0,0);
					fleche.rotation = Quaternion.Euler(0,90,90);
					txtDescription.text = "Each line have to be the same colors \n You have one stroke";
					return true;
				}
				break;
			case 8:
				if(xHit == 2 && yHit == 2 && axe == 'y' && plus == '+' ){
					currentStep = 9;
					txtDescription.text = string.Empty;
					fleche.position = new Vector3(10000,0,0);
					anim[2].SetBool("Display",true);
					txtDiscoverLevel.text = "Perfect !";
					txtButtonDiscover.text = "Finish";
					return true;
				}
				else{
					txtDescription.text = "Nope !";
					StartCoroutine(turnTextEmpty());
				}
				break;
			case 9:
				return false;
			case 10:
				txtDiscoverCurrentLevel.text = "Sudoku";
				txtDescription.text = "No cube have to be the same number on the same face \n observe and go home";
				return false;
			case 13:
				break;
			case 14:
				return true;
			default:
				goToMenu();
				anim[4].SetBool("Display",false);
				break;
			}
		}
		return false;
	}
	/// <summary>
	/// Hides the arrow for 2 seconds, then shows it at the next target.
	/// </summary>
	IEnumerator moveFleche(Vector3 position, Quaternion rotation){
		fleche.position = new Vector3(1000,0,0);
		fleche.rotation = Quaternion.Euler(0,0,0);
		yield return new WaitForSeconds(2);
		fleche.position = position;
		fleche.rotation = rotation;
	}
	/// <summary>
	/// After a "Nope !", restores the hint that belongs to the current step after 1 second.
	/// </summary>
	IEnumerator turnTextEmpty(){
		yield return new WaitForSeconds(1);
		if(currentStep == 3){
			txtDescription.text = "Each layer have to be the same colors \n You have one stroke";
		}
		else if(currentStep == 8){
			txtDescription.text = "Each line have to be the same colors \n You have one stroke";
		}
		else{
			txtDescription.text = string.Empty;
		}
	}
	/// <summary>
	/// Modes 0 and 1 win when, along any one of the three axes, every layer (mode 0) or every line
	/// within each layer (mode 1) holds a single value. Mode 2 wins when each of the six outer
	/// faces holds nine distinct values. For example, "111222333111222333111222333" wins mode 0
	/// along axis 1, because every j layer is uniform.
	/// </summary>
	bool aGagner(){
		bool gagne = false;
		if(modedejeu == 0 || modedejeu == 1){
			for(int idim = 0; idim < 3; idim ++){
				bool couleurDifferente = false;
				int dim0 = 0;
				int dim1 = 0;
				int dim2 = 0;
				for(int i = 0; i < 3; i ++){
					int couleurAttendue = -1;
					if(idim == 0){
						dim0 = i;
					}
					else if(idim == 1){
						dim1 = i;
					}
					else{
						dim2 = i;
					}
					for(int j = 0; j < 3; j++){
						if(modedejeu == 1){
							// Mode 1 resets the expected value per line j, mode 0 only per layer
							// i; this is the only difference between the two tests.
							couleurAttendue = -1;
						}
						if(idim == 0){
							dim1 = j;
						}
						else if(idim == 1){
							dim2 = j;
						}
						else{
							dim0 = j;
						}
						for(int k = 0; k < 3; k++){
							if(idim == 0){
								dim2 = k;
							}
							else if(idim == 1){
								dim0 = k;
							}
							else{
								dim1 = k;
							}
							if(couleurAttendue == -1){
								couleurAttendue = couleurCube[dim0,dim1,dim2];
							}
							if(couleurAttendue != couleurCube[dim0,dim1,dim2]){
								couleurDifferente = true;
								// Setting the counters to 3 exits all three loops after the first
								// mismatch.
								k=3;
								j=3;
								i=3;
							}
						}
					}

				}
				// One axis with no mismatch is enough, so the remaining axes are skipped.
				if(!couleurDifferente){
					gagne = true;
					idim = 3;
				}
			}
		} else if(modedejeu == 2){
			bool lePasBon = false;
			for(int idim = 0; idim < 3; idim ++){
				int dim0 = 0;
				int dim1 = 0;
				int dim2 = 0;
				// i steps 0 then 2, so only the two outer faces of each axis are checked, not the
				// middle slice.
				for(int i = 0; i < 3; i += 2){
					// Marks seen values 1..9 for one face; any repeat ends every check at once.
					int [] tableauCouleur = new int[10];
					for(int couleur = 1; couleur < tableauCouleur.Length; couleur ++){
						tableauCouleur[couleur] = 0;
					}
					if(idim == 0){
						dim0 = i;
					} else if(idim == 1){
						dim1 = i;
					} else {
						dim2 = i;
					}
					for(int j = 0; j < 3; j++){
						if(idim == 0){
							dim1 = j;
						} else if(idim == 1){
							dim2 = j;
						} else {
							dim0 = j;
						}
						for(int k = 0; k < 3; k++){
							if(idim == 0){
								dim2 = k;
							} else if(idim == 1){
								dim0 = k;
							} else {
								dim1 = k;
							}
							if(tableauCouleur[couleurCube[dim0,dim1,dim2]] == 0){
								tableauCouleur[couleurCube[dim0,dim1,dim2]] = 1;
							}
							else{
								lePasBon = true;
								i=3;
								j=3;
								k=3;
								idim = 3;
							}
						}
					}
				}
			}
			if(!lePasBon){
				gagne = true;
			}
		}
		if(gagne){
			if(level3OK){
				// A challenge counts as solved only with a budget of zero or more. It then adds
				// 100 to "Neurones", marks the challenge done, stops the countdown and reports to
				// the analytics component.
				if(nombreDeCoup >= 0){
					PlayerPrefs.SetInt("Neurones",PlayerPrefs.GetInt("Neurones") + 100);
					hasFinished = true;
					txtNeurones.text = string.Empty + PlayerPrefs.GetInt("Neurones");
					anim[1].SetBool("Display",false);
					anim[0].SetInteger("Display",2);
					Debug.Log("Challange Done !");
					PlayerPrefs.SetInt("DefiDone",1);
					StopCoroutine(coroutineCountTimeLeftDefi);
					GameObject.Find("The Analytics").GetComponent<PushLineAnalytics>().onDefiSolved(PlayerPrefs.GetInt("indiceDefi"),nombreDeCoup);
				}
				else{
					Debug.Log("Retry !");
					gagne  = false;
				}
			}
			else{
				if(modedejeu != -1){
					anim[0].SetInteger("Display",2);
				}
				finish();
			}
		}
		// Checked last, so a layout being built as a challenge never reports a win.
		if(isCreatingChalange){
			gagne = false;
		}
		return gagne;
	}
	/// <summary>
	/// Eases every cube toward world position slot * d - (d - 1), where d is 1 in play, 4 outside
	/// play and 5 when spread. For example, slot 2 with d = 4 lands at 5. The early tutorial steps
	/// ease at half speed.
	/// </summary>
	void animAllCube(){
		int decalage = 3;
		if(isPlaying && !isEclate){
			decalage = 1;
		} else if(isEclate){
			decalage = 5;
		}
		else{
			decalage = 4;
		}
		float speed = 5;
		if(modedejeu == -1 && currentStep < -1 && currentStep > -7){
			speed = 2.5f;
		}
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 3; j++) {
				for (int k = 0; k < 3; k++) {
					Vector3 arrive = new Vector3(savePosition[i,j,k].x*decalage-(decalage-1)
						,savePosition[i,j,k].y*decalage-(decalage-1),savePosition[i,j,k].z*decalage-(decalage-1));
					cube[i,j,k].transform.position = Vector3.Lerp(cube[i,j,k].transform.position,arrive,Time.deltaTime*speed);
				}
			}
		}
	}
	/// <summary>
	/// Cycles four entries of the permutation for the rotated axis: x cycles 1, 5, 3, 4, y cycles
	/// 0..3 and z cycles 0, 5, 2, 4. It then shows the letters of entries 0, 1 and 4 on the three
	/// child text meshes.
	/// </summary>
	void littleCubeFace(char axe, int sens){
		int temp = 0;
		switch(axe){
		case 'x':
			if(sens == -1){
				temp = littleCubePlacement[4];
				littleCubePlacement[4] = littleCubePlacement[3];
				littleCubePlacement[3] = littleCubePlacement[5];
				littleCubePlacement[5] = littleCubePlacement[1];
				littleCubePlacement[1] = temp;
			} else {
				temp = littleCubePlacement[1];
				littleCubePlacement[1] = littleCubePlacement[5];
				littleCubePlacement[5] = littleCubePlacement[3];
				littleCubePlacement[3] = littleCubePlacement[4];
				littleCubePlacement[4] = temp;
			}
			break;
		case 'y':
			if(sens == -1){
				temp = littleCubePlacement[3];
				littleCubePlacement[3] = littleCubePlacement[2];
				littleCubePlacement[2] = littleCubePlacement[1];
				littleCubePlacement[1] = littleCubePlacement[0];
				littleCubePlacement[0] = temp;
			} else {
				temp = littleCubePlacement[0];
				littleCubePlacement[0] = littleCubePlacement[1];
				littleCubePlacement[1] = littleCubePlacement[2];
				littleCubePlacement[2] = littleCubePlacement[3];
				littleCubePlacement[3] = temp;
			}
			break;
		case 'z':
			if(sens == -1){
				temp = littleCubePlacement[4];
				littleCubePlacement[4] = littleCubePlacement[2];
				littleCubePlacement[2] = littleCubePlacement[5];
				littleCubePlacement[5] = littleCubePlacement[0];
				littleCubePlacement[0] = temp;
			} else {
				temp = littleCubePlacement[0];
				littleCubePlacement[0] = littleCubePlacement[5];
				littleCubePlacement[5] = littleCubePlacement[2];
				littleCubePlacement[2] = littleCubePlacement[4];
				littleCubePlacement[4] = temp;
			}
			break;
		}
		littleCube.GetChild(0).GetComponent<TextMesh>().text = string.Empty + alphabet[littleCubePlacement[0]];
		littleCube.GetChild(1).GetComponent<TextMesh>().text = string.Empty + alphabet[littleCubePlacement[1]];
		littleCube.GetChild(2).GetComponent<TextMesh>().text = string.Empty + alphabet[littleCubePlacement[4]];
	}
	//menu fonction and co

	void saveCube(int level){
		string strInsert = string.Empty;
		for(int i = 0; i<3;i++){
			for(int j =0;j<3;j++){
				for(int k = 0;k<3;k++){
					strInsert += couleurCube[i,j,k];
				}
			}
		}
		if(level3OK){
			PlayerPrefs.SetString(string.Empty + 3,strInsert);
		}
		else{
			PlayerPrefs.SetString(string.Empty + level,strInsert);
		}
		if(level3OK){
			PlayerPrefs.SetInt("currentDefiNombreDeCoup",nombreDeCoup);
		}
		else{
			PlayerPrefs.SetInt(level + "nombreCoup",nombreDeCoup);
		}
	}
	/// <summary>
	/// Leaves play, hides the game panels, saves the challenge's remaining time and layout, and
	/// stops its countdown. The level label points to the next challenge when the current one is
	/// done.
	/// </summary>
	public void goToMenu(){
		timer = 0;
		isPlaying = false;
		anim[0].SetInteger ("Display",0);
		anim[1].SetBool ("Display",false);
		anim[3].SetBool ("Display",true);
		anim[2].SetBool ("Display",false);
		anim[4].SetBool("Display",false);
		anim[7].SetBool("Display",false);
		fleche.position = new Vector3(10000,0,0);
		txtLevelDifficulty.text = string.Empty;
		txtWaitTomorow.enabled = false;
		txtDescription.enabled = false;
		hasFinished = false;
		isCreatingChalange = false;
		txtTimeLeft.text = string.Empty;
		animPanelFailDefi.SetBool("Display",false);
		int numDefiToLaunch = 1;
		if(PlayerPrefs.GetInt("DefiDone") == 1){
			numDefiToLaunch = 2;
		}
		txtCurrentLevel.text = "Level " + (PlayerPrefs.GetInt("indiceDefi") + numDefiToLaunch);
		if(level3OK){
			PlayerPrefs.SetFloat("TimeLeftDefi",currentTimeLeft);
			if(coroutineCountTimeLeftDefi != null)
				StopCoroutine(coroutineCountTimeLeftDefi);
		}
		saveCube(modedejeu);
	}
	/// <summary>
	/// displayNeurones reads modedejeu before its first yield, so the reward matches the finished
	/// mode. initialisationPartie deals a fresh layout before goToMenu saves it.
	/// </summary>
	public void goToMenuFinish(){
		StartCoroutine(displayNeurones());
		initialisationPartie ();
		goToMenu();
	}
	/// <summary>
	/// Counts the shown total up from total minus this mode's reward, one per 0.1 s. With a total
	/// of 130 in mode 1 it shows 100..129, then 130.
	/// </summary>
	IEnumerator displayNeurones(){
		int dispNeurones = PlayerPrefs.GetInt("Neurones");
		int addNeurones = 0;
		switch(modedejeu){
		case 0:
			addNeurones = 10;
			break;
		case 1:
			addNeurones = 30;
			break;
		case 2:
			addNeurones = 100;
			break;
		}
		dispNeurones -= addNeurones;
		anim[6].Play("woop");
		for(int i = 0; i < addNeurones;i++){
			txtNeurones.text = string.Empty + (dispNeurones + i);
			yield return new WaitForSeconds(0.1f);
		}
		anim[6].Play("woop");
		txtNeurones.text = string.Empty + PlayerPrefs.GetInt("Neurones");
	}
	public void goToGameReprendre(int level){
		goToGame (level,true);
	}
	public void goToGameInitialisation(int level){
		goToGame (level,false);
	}
	/// <summary>
	/// Enters a mode: -3 means the menu's selected panel minus one. Non-challenge levels restore
	/// their saved layout and stroke count; mode 3 goes through goToDefi. With reprendre false, a
	/// fresh random deal replaces the restored layout.
	/// </summary>
	public void goToGame(int level, bool reprendre){
		currentMenuChoiceLevel = GameObject.Find("Panel Menu").GetComponent<ScrollRectSnap>().currentPanelSelected;
		Debug.Log("current Choice Level : " + currentMenuChoiceLevel);
		GameObject.Find("Button Back").GetComponent<Image>().color = new Color(0.4f,0.4f,0.4f);
		if(level == -3){
			level = currentMenuChoiceLevel - 1; 
		}
		indiceMouvement = 0;	//pour les annuler les coups
		timer = 0;
		aGagnee = false;
		// Play starts only when the last swipe was short, so a drag that ended on a button does
		// not start play.
		if(distSliding < 10){
			isPlaying = true;
		}
		modedejeu = level;
		string strDebug = rotationCube.rotation.eulerAngles + "\n";
		rotationCube.rotation = Quaternion.identity;
		strDebug += string.Empty + rotationCube.rotation.eulerAngles;
		txtFPS.text = strDebug;
		modeTurnCube = true;
		isEclate = false;
		txtNombreDeCoup.color = Color.white;
		anim[1].SetBool("Display",true);

		anim[3].SetBool("Display",false);
		if(modedejeu != -1 && modedejeu != -2){
			anim[0].SetInteger("Display",1);
			anim[4].SetBool("Display",false);
		}
		else if(modedejeu == -1){
			fleche.position = new Vector3(0,3,0);
			fleche.rotation = Quaternion.Euler(0,90,90);
			txtDescription.enabled = true;
			txtDescription.text = "Tap";
			rotationCube.rotation = Quaternion.identity;
			anim[4].SetBool("Display",true);
			txtDiscoverCurrentLevel.text = "3 Colors";
		}
		else if(modedejeu != 3){
			txtDescription.text = "No cube have to be the same number on the same face";
			rotationCube.rotation = Quaternion.identity;
			anim[4].SetBool("Display",true);
			txtDescription.enabled = true;
			txtDiscoverCurrentLevel.text = "Sudoku";
		}
		if (modedejeu == 2) {
			littleCube.gameObject.SetActive (true);
		} else {
			littleCube.gameObject.SetActive(false);
		}
		if (modedejeu != 3) {
			// Stroke counts are saved per level under "<level>nombreCoup", matching saveCube.
			nombreDeCoup = PlayerPrefs.GetInt (level+"nombreCoup");
			txtNombreDeCoup.text = nombreDeCoup + string.Empty;
			hasFinished = false;
			rotationCube.rotation = Quaternion.identity;
			recupererPartie(level);
		}
		else{
			goToDefi();
			if(nombreDeCoup < 0){
				txtNombreDeCoup.color = Color.red;
			}else{
				txtNombreDeCoup.color = Color.white;
			}
			//gerer si le joueur a perdu et a lance le defi
			if(PlayerPrefs.GetInt("panelDefiDisplay") == 1){
				hasPanelDisplayed = false;
				animPanelFailDefi.SetBool("Display",true);
			}
		}
		lanceRotateCamera();
		if (!reprendre) {
			initialisationPartie ();
		}

	}
	/// <summary>
	/// Switches to mode 3 and loads the challenge through recupererPartie(3).
	/// </summary>
	public void goToDefi(){
		timer = 0;
		if(distSliding < 10){
			isPlaying = true;
		}
		modedejeu = 3;
		anim[1].SetBool("Display",true);
		anim[0].SetInteger("Display",1);
		anim[3].SetBool("Display",false);
		nombreDeCoup = PlayerPrefs.GetInt (3+"nombreCoup");
		txtNombreDeCoup.text = nombreDeCoup + string.Empty;
		recupererPartie(3);
		hasFinished = false;
	}
	//cette fonction est pour les test uniquement
	public void creerDefi(int level){
		if (isPlaying) {
			string strInsert = string.Empty;
			for (int i = 0; i < 3; i++) {
				for (int j = 0; j < 3; j++) {
					for (int k = 0; k < 3; k++) {
						strInsert += couleurCube [i, j, k];
					}
				}
			}
			Debug.Log (strInsert + "(" + modedejeu + ")(" + nombreDeCoup + ")");
		} else {
			isCreatingChalange = true;
			nombreDeCoup = 1;
			goToGame (level,true);
		}
	}
	/// <summary>
	/// Lower stroke counts are better: the new score replaces the high score only when it is
	/// strictly smaller. hasFinished keeps the reward from being added twice for the same game.
	/// </summary>
	void finish(){
		if(!level3OK){
			PlayerPrefs.SetInt(modedejeu +"Score",nombreDeCoup);
			if(PlayerPrefs.HasKey(modedejeu + "HighScore")){
				if(PlayerPrefs.GetInt(modedejeu +"Score") < PlayerPrefs.GetInt(modedejeu +"HighScore")){
					PlayerPrefs.SetInt(modedejeu +"HighScore",PlayerPrefs.GetInt(modedejeu +"Score"));
					Debug.Log("New High Score ! " + PlayerPrefs.GetInt(modedejeu +"HighScore") + "coups");
					txtHighScore[modedejeu].text = PlayerPrefs.GetInt(modedejeu +"HighScore") + " strokes";
					txtFelicitation.text = "New High Score !";
					GameObject.Find("The Analytics").GetComponent<PushLineAnalytics>().onLevelSolved(modedejeu,PlayerPrefs.GetInt(modedejeu +"HighScore"),true);
				}
				else{
					txtFelicitation.text = "Congratulation !";
					GameObject.Find("The Analytics").GetComponent<PushLineAnalytics>().onLevelSolved(modedejeu,PlayerPrefs.GetInt(modedejeu +"HighScore"),false);
				}
			}
			else{
				PlayerPrefs.SetInt(modedejeu +"HighScore",PlayerPrefs.GetInt(modedejeu +"Score"));
				Debug.Log("First Score ! " + PlayerPrefs.GetInt(modedejeu +"HighScore") + "strokes");
				txtHighScore[modedejeu].text = PlayerPrefs.GetInt(modedejeu +"HighScore") + " strokes";
				GameObject.Find("The Analytics").GetComponent<PushLineAnalytics>().onLevelSolved(modedejeu,PlayerPrefs.GetInt(modedejeu +"HighScore"),false);
				txtFelicitation.text = "First Score !";
			}
			anim[1].SetBool("Display",false);

			if(!hasFinished){
				switch(modedejeu){
				case 0:
					PlayerPrefs.SetInt("Neurones",PlayerPrefs.GetInt("Neurones") + 10);
					break;
				case 1:
					PlayerPrefs.SetInt("Neurones",PlayerPrefs.GetInt("Neurones") + 30);
					break;
				case 2:
					PlayerPrefs.SetInt("Neurones",PlayerPrefs.GetInt("Neurones") + 100);
					break;
				}
				hasFinished = true;
				txtNeurones.text = string.Empty + PlayerPrefs.GetInt("Neurones");
			}
		}
	}
	/// <summary>
	/// Loads the layout for the current step before advancing. Step -2 loads the 3-colour layout,
	/// moves to -1 and then to 0. Step 4 loads the next layout and jumps 5 → 6. Step 9 loads the
	/// last layout, then 10 returns to the menu on panel 1.
	/// </summary>
	public void discoverGoTo9Colors(){
		anim[2].SetBool("Display",false);
		recupererPartie(-1);
		currentStep++;
		if(currentStep == 5){
			txtDescription.text = "Open the cube with 2 fingers to see the middle";
			txtDiscoverCurrentLevel.text = "9 Colors";
			fleche.position = new Vector3(1,1,-1);
			fleche.rotation = Quaternion.Euler(0,90,0);
			currentStep = 6;
		}
		else if(currentStep == 0){
			txtDiscoverCurrentLevel.text = "3 Colors";
			fleche.position = new Vector3(2,3,0);
			fleche.rotation = Quaternion.Euler(0,180,90);
		}
		else if(currentStep ==10){
			ScrollRectSnap pageSnap = GameObject.Find("Panel Menu").GetComponent<ScrollRectSnap>();
			pageSnap.goToPanel(1);
			goToMenu();
		}
		Debug.Log("current step = " + currentStep);
	}
	/// <summary>
	/// Snaps the level panel between the five anchor positions 625, 313, 0, -313 and -625 by the
	/// range the current x falls in, one step per call.
	/// </summary>
	public void menuChoiceLevel(bool isNext){
		if(panelMenuChoice.anchoredPosition.x > 600 && panelMenuChoice.anchoredPosition.x < 700){
			if(isNext){
				panelMenuChoice.anchoredPosition = new Vector2(313,0);
			}
		}
		else if(panelMenuChoice.anchoredPosition.x > 200 && panelMenuChoice.anchoredPosition.x < 400){
			if(isNext){
				panelMenuChoice.anchoredPosition = new Vector2(0,0);
			}
			else{
				panelMenuChoice.anchoredPosition = new Vector2(625,0);
			}
		}
		else if(panelMenuChoice.anchoredPosition.x >-100 && panelMenuChoice.anchoredPosition.x < 100){
			if(isNext){
				panelMenuChoice.anchoredPosition = new Vector2(-313,0);
			}
			else{
				panelMenuChoice.anchoredPosition = new Vector2(313,0);
			}
		}
		else if(panelMenuChoice.anchoredPosition.x > -400 && panelMenuChoice.anchoredPosition.x < -200){
			if(isNext){
				panelMenuChoice.anchoredPosition = new Vector2(-625,0);
			}
			else{
				panelMenuChoice.anchoredPosition = new Vector2(0,0);
			}
		}
		else if(panelMenuChoice.anchoredPosition.x > -700 && panelMenuChoice.anchoredPosition.x < -600){
			panelMenuChoice.anchoredPosition = new Vector2(-313,0);
		}
	}
	public void advertising(){
		anim[7].SetBool("Display",false);
	}
	/// <summary>
	/// Stores the inverse direction, so replaying the entry through moveCube undoes the push.
	/// </summary>
	void sauverCoup(char axe, char sens, int xHit, int yHit){
		if(sens == '+'){
			sens = '-';
		} else {
			sens = '+';
		}
		if(indiceMouvement < mouvementLine.Length){
			mouvementLine[indiceMouvement] = new MovementLine(axe,sens,xHit,yHit);
			indiceMouvement ++;
		} else {
			// When the buffer is full, the oldest entry is dropped by shifting the others left,
			// and the new one goes last.
			for(int i = 0; i < mouvementLine.Length - 1; i++){
				if(mouvementLine[i] == null){
					Debug.Log ("mouvement line " + i + " is null");
				}
				mouvementLine[i] = mouvementLine[i+1];
			}
			mouvementLine[mouvementLine.Length-1] = new MovementLine(axe,sens,xHit,yHit);
			indiceMouvement = mouvementLine.Length;
		}
	}
	/// <summary>
	/// Undo replays the stored inverse push. Normal play lowers the stroke count; a challenge gives
	/// a stroke back but never above its saved budget. Undo is refused after a win, while a
	/// tutorial wrap is animating, and while a challenge is being created.
	/// </summary>
	public void revenirEnArriere(){
		if(isPlaying && anim[0].GetInteger("Display") != 2 && !isPlayingBendCurveDiscover){
			if(!level3OK && !aGagnee && !isCreatingChalange){
				if(nombreDeCoup > 0){
					if(indiceMouvement > 0){
						indiceMouvement --;
						nombreDeCoup --;
						moveCube(mouvementLine[indiceMouvement].axe,mouvementLine[indiceMouvement].sens,mouvementLine[indiceMouvement].xHit,mouvementLine[indiceMouvement].yHit);
						txtNombreDeCoup.text = nombreDeCoup + string.Empty;
						GameObject.Find("Button Back").GetComponent<Image>().color = new Color(1,1,1);
					}
					else{
						GameObject.Find("Button Back").GetComponent<Image>().color = new Color(0.4f,0.4f,0.4f);
					}
				}
			} else if(nombreDeCoup < PlayerPrefs.GetInt("DefiNombreDeCoup")){
				if(indiceMouvement > 0){
					nombreDeCoup++;
					txtNombreDeCoup.text = nombreDeCoup + string.Empty;
					indiceMouvement --;
					GameObject.Find("Button Back").GetComponent<Image>().color = new Color(1,1,1);
					moveCube(mouvementLine[indiceMouvement].axe,mouvementLine[indiceMouvement].sens,mouvementLine[indiceMouvement].xHit,mouvementLine[indiceMouvement].yHit);
					if(nombreDeCoup<0){
						txtNombreDeCoup.color = Color.red;
					}
					else{
						txtNombreDeCoup.color = Color.white;
					}
				}
				else{
					GameObject.Find("Button Back").GetComponent<Image>().color = new Color(0.4f,0.4f,0.4f);
				}
			}
		}
	}
}

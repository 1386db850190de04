/*
 * Runs the game: shows one of the goScreen objects per screen number (0 menu, 1 loading, 2 play, 3
 * result), opens the device camera as a background, and places the player model in front of the
 * sensor-driven view. Generator spawns enemies around the origin into lstEnemy while a countdown
 * runs; each hit made at speed 1 or more adds a point and 10 seconds. EnemyAI instances report
 * hits and self-destruction through the static inst, and BtnExit_Click stops the coroutines and
 * clears enemies before returning to screen 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.CrossPlatformInput;

public class MainController : MonoBehaviour {

	public static MainController inst;

	public WebCamTexture webCamTexture;
	public RawImage imgCam;

	public GameObject[] goScreen;

	public AudioSource aS;
	public AudioClip[] aC;

	public EnemyAI[] prefEnemy;

	/// <summary>
	/// Tracks live enemies for Generator's cap and spawn delay; entries leave it on a scoring hit,
	/// on self-destruction or on exit.
	/// </summary>
	private List<EnemyAI> lstEnemy;

	public Transform goModel;

	public float speed = 3;

	public Text txtTime;
	public Text txtScore;
	public Text txtSpeed;

	public CarController car;
	
	public int screenN = 1;

	public int maxEnemys = 14;
	public float bornRadius = 20;

	public float timeRespown = 5;
	/// <summary>
	/// 121 seconds shows as "2:01" when play begins.
	/// </summary>
	private float startTime = 121;
	private float killBonusTime = 10;

	private int score;
	private float time;

	public Text txtScoreOut;
	public Text txtRecordOut;

	public Image bloodSplas;
	/// <summary>
	/// Red splash colour; each hit adds 0.2 alpha and Update fades 0.2 per second, so one hit
	/// clears in one second.
	/// </summary>
	private Color blood;

	private bool isGyroAvaliable;

	private bool game;

	void InitCam()
	{
		if(WebCamTexture.devices.Length > 0)
		{
			// Uses the first listed camera, or the default constructor when no device is listed.
			webCamTexture = new WebCamTexture(WebCamTexture.devices[0].name);
		}
		else
		{
			webCamTexture = new WebCamTexture();
		}
		
		print(webCamTexture.width + " " + webCamTexture.height);
		
		Debug.Log("Camera devices:");
		foreach (WebCamDevice d in WebCamTexture.devices)
			Debug.Log(d.name);
		
		imgCam.texture = webCamTexture;
		imgCam.material.mainTexture = webCamTexture;
	}

	public UIJoyPad[] joystick;

	void JoypadHorizontalRedirection(Vector2 value)
	{
		// Joystick 0 feeds only the Horizontal axis from its x value and joystick 1 only the
		// Vertical axis from its y value.
		CrossPlatformInputManager.SetAxis("Horizontal", value.x);
	}

	void JoypadVertivalRedirection(Vector2 value)
	{
		CrossPlatformInputManager.SetAxis("Vertical", value.y);
	}

	void Awake ()
	{
		goModel.gameObject.SetActive(false);
		joystick[0].onMovie += JoypadHorizontalRedirection;
		joystick[1].onMovie += JoypadVertivalRedirection;
		// Runs before inst is set, and screen 0 takes no branch that needs it.
		SetScreen(0);
		inst = this;
		lstEnemy = new List<EnemyAI>();
	}

	public void SetScreen(int number)
	{
		screenN = number;

		foreach(GameObject go in goScreen)
		{
			if(go!=null)
				go.SetActive(false);
		}

		// An out-of-range number or an empty slot leaves every screen hidden, while the
		// number-specific steps below still run.
		if(goScreen.Length>number)
		if(goScreen[number]!=null)
			goScreen[number].SetActive(true);

		if (number == 1) {

			// Started by name so that BtnExit_Click can stop it with
			// StopCoroutine("LoadingScene"), which only stops coroutines started through the
			// string overload.
			AdController.ShowInterstitial(true);

			StartCoroutine("LoadingScene");

			blood = new Color(1,0,0,0);
		}

		if(number == 2)
		{
			goModel.gameObject.SetActive(true);
			game = true;

			score = 0;
			time = startTime;
		}

		if(number == 3)
		{
			game = false;
			// The saved record only ever rises: with a record of 12 and a score of 9 it stays 12.
			int record = Mathf.Max(score, PlayerPrefs.GetInt("record", 0));
			txtRecordOut.text = string.Empty + record;
			txtScoreOut.text = string.Empty + score;
			PlayerPrefs.SetInt("record", record);
		}
	}

	public void BtnRestart_Click()
	{
		// From screen 3 this clears the last round; from screen 2 BtnExit_Click returns early, so
		// screen 1 starts without that clean-up.
		BtnExit_Click();
		SetScreen(1);
	}

	public void BtnExitGame_Click()
	{
		// Update then hits zero on the next frame and moves to the result screen, but only while
		// game is true.
		time = 0;
	}

	IEnumerator LoadingScene(){

		isGyroAvaliable = false;

		SensorHelper.ActivateRotation ();

		isGyroAvaliable = true;

		yield return new WaitForSeconds(1);

		Show (true);

		// The camera's forward flattened to the ground plane, so the model goes 20 units ahead at
		// ground height.
		Vector3 v = Camera.main.transform.forward;
		v.y = 0;
		v.Normalize ();

		StartCoroutine ("Generator");

		goModel.position = v * 20;
		goModel.eulerAngles = new Vector3(0, SensorHelper.rotation.eulerAngles.y, 0);

		// Deactivating and reactivating runs the model's OnDisable and OnEnable after the move.
		goModel.gameObject.SetActive(false);
		goModel.gameObject.SetActive(true);

		yield return new WaitForEndOfFrame();

		SetScreen(2);
	}


	IEnumerator Generator ()
	{
		int i = 0;

		// Spawns ten enemies at once, with no check against maxEnemys.
		while(i < 10)
		{
			CreateNewEnemy();
			i++;
		}

		while (true) {

			if (lstEnemy.Count < maxEnemys) {
				CreateNewEnemy ();
			}

			// The delay grows with crowding: 7 of 14 enemies waits 4 seconds, a full 14 waits 8.
			float t = 8f * ((float)lstEnemy.Count / maxEnemys);

			print (t);

			yield return new WaitForSeconds(t);

		}
	}

	void CreateNewEnemy()
	{
		EnemyAI enemy = Instantiate<EnemyAI> (prefEnemy [Random.Range(0, prefEnemy.Length)]);

		enemy.target = goModel;

		lstEnemy.Add (enemy);

		// Zeroing y flattens a point on the sphere, so the distance ranges from 0 to bornRadius;
		// (0.6, 0.8, 0) times 20 becomes (12, 0, 0), 12 units out.
		Vector3 rndPos = Random.onUnitSphere * bornRadius;
		rndPos.y = 0;
		enemy.transform.position = rndPos;
	}

	public void Show(bool bShow)
	{
		// The camera is created lazily on first use.
		if(webCamTexture == null) InitCam();

		if(bShow)
		{
			webCamTexture.Play();
		}
		else
		{
			webCamTexture.Stop();
		}
	}

	public void EnemyCollision(EnemyAI enemy)
	{
		if(!game) return;

		// Contact below speed 1 scores nothing, and the enemy is not hit.
		if(car.CurrentSpeed >= 1)
		{
			aS.pitch = Random.Range(0.9f, 1.1f);
			aS.PlayOneShot(aC[Random.Range(0,aC.Length)]);
			
			blood.a += 0.2f;
			bloodSplas.color = blood;

			enemy.DoHighHit();
			
			// Frees a slot, so Generator spawns again sooner and waits less.
			lstEnemy.Remove(enemy);
			
			score ++;
			time += killBonusTime;
		}
	}

	public void EnemySelfDestroyed(EnemyAI enemy)
	{
		lstEnemy.Remove(enemy);
	}

	void Update () {

		// Eases a share of speed times deltaTime toward the sensor rotation each frame, after
		// LoadingScene has turned the sensor on.
		if(isGyroAvaliable)
		transform.rotation = Quaternion.Slerp (transform.rotation, SensorHelper.rotation, Time.deltaTime * speed);


		if(game)
		{
			blood.a = Mathf.Clamp01(blood.a - Time.deltaTime * 0.2f);

			bloodSplas.color = blood;

			txtScore.text = string.Empty + score;

			// Minutes and zero-padded seconds: 65.3 shows "1:05", 121 shows "2:01".
			txtTime.text = string.Empty + (int)(time/60) + ":" + ((int)(time%60)<10?"0":string.Empty) + (int)(time%60);
			txtSpeed.text = car.CurrentSpeed.ToString("F1");

			time -= Time.deltaTime;
			if(time <= 0){
				time = 0;
				SetScreen(3);
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			BtnExit_Click();
		}
	}

	public void BtnExit_Click()
	{
		if(screenN==0)
		{
			Application.Quit();
		}
		else
		{
			// Exit is ignored during play, so Escape on screen 2 does nothing.
			if(screenN==2)
			return;

			AdController.ShowInterstitial(AdController.ADProvider.UnityAD);



			lstEnemy.Clear();
			
			StopCoroutine("Generator");
			StopCoroutine("LoadingScene");
			
			// Destroys by tag, which also catches enemies already removed from lstEnemy, such as
			// ones still lying after a hit.
			GameObject[] ens = GameObject.FindGameObjectsWithTag("enemy");
			
			for(int i=0;i<ens.Length;i++)
			{
				Destroy(ens[i]);
			}
			
			goModel.gameObject.SetActive(false);
			
			game = false;
			
			SetScreen(0);
		}
	}
}

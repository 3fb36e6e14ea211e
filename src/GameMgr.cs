using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.IO;
using GoogleMobileAds.Api;
using System;
using System.Text;
using UnityEngine.SceneManagement;

public class GameMgr : MonoBehaviour {
	private List<Spawn> spawns = new List<Spawn>();
	public string tw_url;
	public string fb_url;
	public string rate_url;

	private string mat_name = "";

	RewardBasedVideoAd rewardBasedVideo;
	InterstitialAd interstitial;
	private bool video_is_requested = false;

	public string android_video_unit;
	public string android_interstitial_unit;
	public string ios_video_unit;
	public string ios_interstitial_unit;
	public GameObject PlayerGo;
	public GameObject m_Camera;
	public string[] ShareGif_messages;
	public string[] ShareScreen_messages;
	private int credit = 0;
	private int best = 0;
	private int currentLevel = 0;
	private int unlockedLevel = 0;
	private int unlockedspawn = 0;
	private bool is_inverse = false;
	private bool is_clock = true;

	private int anim_type = 0;
	private PlayerController currentPlayer;
	public int currentSpawn = 0;
	public GameObject StartScreen;
	public GameObject GameScreen;
	public GameObject PauseScreen;
	public GameObject OverScreen;
	public GameObject WinScreen;
	public GameObject nextBtn;
	private GameObject CurrentPlayerGO;
	public AudioSource cheerssource;
	private int currentRight = 0;
	private int currentLeft = 1;
	public Sprite[] s_Tricks;
	public float[] Tricks_speeds;
	public Image rightImg;
	public Image leftImg;
	public Image rightGameImg;
	public Image leftGameImg;
	public Sprite[] s_Clocks;
	public Image clockImg;
	public Sprite[] s_Positions;
	public Image positionImg;
	public int currentPosition = 0;


	public Text flipTxt;
	public Text comboTxt;
	public Text landingTxt;
	public Text scoreTxt;
	public Text totalTxt;
	public Text coinsTxt;
	public Text bestTxt;
	public Text newbestTxt;
	public Text currentLevelTxt;
	public Text maxLevelTxt;

	public CanvasGroup FinishedPnl;

	private float smoothScore = 1f;
	private int flipTarget = 0;
	private int landingTarget = 0;
	private int comboTarget = 0;
	private int totalTarget = 0;
	private int scoreTarget = 0;
	private Vector3 fromValue;
	private Vector3 toValue;
	private bool is_scoring = false;
	public GameObject JumpBtn;
	public GameObject nextSpawnBtn;
	public GameObject prevSpawnBtn;
	public GameObject LevelGO;
	public GameObject LevelObj;
	private int max_level = 0;


	private bool gif_enabled = true;
	private RenderTexture texture_gif;
	private int ScreenTextureIterator = 0;
	private bool ShowScreenTexture = false;
	private bool is_recording = false;
	public int screens_count;
	private string current_file = "";
	private Moments.Recorder m_Record;

	public Button ShareBtn;


	public GameObject DoubleAds;
	public GameObject Panel0;
	public GameObject Panel1;
	public GameObject Panel2;
	public GameObject Panel3;
	public GameObject MaskOverlay;
	public Slider progressBar;
	public GameObject onoff;
	public RawImage gif_preview;
	private int gifs_count;
	private RenderTexture current_preview;
	private float p_progress;
	private PROCESS p_state = PROCESS.NEW;

	public GameObject TutoPanel1;
	public GameObject TutoPanel2;
	private bool is_tuto1 = false;
	private bool is_tuto2 = false;

	enum PROCESS {
		NEW = 0,
		START,
		DONE,
		SAVE,
		SAVED
	}

	static int SortByOrder(Spawn p1, Spawn p2) {  
		return p1.order.CompareTo(p2.order);  
	}


	private void OnProcessingDone() {
		p_state = PROCESS.DONE;
	}
	private void OnFileSaveProgress(int id, float percent) {
		p_state = PROCESS.SAVE;
		p_progress = percent;
	}
	private void OnFileSaved(int id, string filepath) {
		current_file = filepath;
		p_state = PROCESS.SAVED;
	}

	void Start() {
		Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen("Game", "Scenes");
		// Get singleton reward based video ad reference.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		// Called when an ad request has successfully loaded.
		rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		// Called when an ad request failed to load.
		rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		// Called when an ad is shown.
		rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
		// Called when the ad starts to play.
		rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
		// Called when the user should be rewarded for watching a video.
		rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		// Called when the ad is closed.
		rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		// Called when the ad click caused the user to leave the application.
		rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;



		RequestRewardedVideo();

		InitInterstitial();
		RequestInterstitial();

		GooglePlayGames.PlayGamesPlatform.Activate();

		Time.timeScale = 1.2f;

		load_data();

		coinsTxt.text = credit.ToString();
		bestTxt.text = best.ToString();

		leftImg.sprite = s_Tricks[currentLeft];
		leftGameImg.sprite = s_Tricks[currentLeft];
		rightImg.sprite = s_Tricks[currentRight];
		rightGameImg.sprite = s_Tricks[currentRight];
		clockImg.sprite = s_Clocks[is_clock ? 0 : 1];
		setCurrentPosition();
		refresh_gif();

		StartScreen.GetComponent<Animator>().SetBool("show", true);

		m_Record = m_Camera.GetComponent<Moments.Recorder>();
		m_Record.OnPreProcessingDone = OnProcessingDone;
		m_Record.OnFileSaveProgress = OnFileSaveProgress;
		m_Record.OnFileSaved = OnFileSaved;

		max_level = Resources.LoadAll<GameObject>("levels").Length;

		GameObject CurrentSkin = Resources.Load<GameObject>("chars/" + mat_name);
		CurrentPlayerGO = UnityEngine.Object.Instantiate(PlayerGo);
		CurrentPlayerGO.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh = CurrentSkin.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh;
		CurrentPlayerGO.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial = CurrentSkin.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
		CurrentPlayerGO.SetActive(false);

		start_level();
	}

	void start_level() {
		if (LevelObj != null) {
			Destroy(LevelObj);
		}
		spawns.Clear();
		LevelGO = Resources.Load<GameObject>("levels/" + currentLevel);
		if (LevelGO == null) {
			game_finished();
			return;
		}
		LevelObj = UnityEngine.Object.Instantiate(LevelGO, LevelGO.transform.position, LevelGO.transform.rotation);
		foreach(Spawn spawn in LevelObj.GetComponentsInChildren<Spawn>()) {
			spawn.gameObject.SetActive(false);
			spawns.Add(spawn);
		}		
		spawns.Sort(SortByOrder);

		maxLevelTxt.text = " / " + spawns.Count;

		if (unlockedspawn >= spawns.Count) {
			currentSpawn = 0;
		} else {
			currentSpawn = unlockedspawn;
		}
		SetStarting(currentSpawn);

		Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLevelStart,
		Firebase.Analytics.FirebaseAnalytics.ParameterLevelName, currentLevel);
	}

	 void InitInterstitial() {
	 	#if UNITY_ANDROID 
			string adUnitId = android_interstitial_unit;
		#else //UNITY_IPHONE
			string adUnitId = ios_interstitial_unit;
		#endif

		this.interstitial = new InterstitialAd(adUnitId);
		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleOnAdLoaded;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		// Called when an ad is shown.
		interstitial.OnAdOpening += HandleOnAdOpened;
		// Called when the ad is closed.
		interstitial.OnAdClosed += HandleOnAdClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
	}

	private void RequestInterstitial() {
		AdRequest request = new AdRequest.Builder().Build();
		this.interstitial.LoadAd(request);
	}

	public void HandleOnAdLoaded(object sender, EventArgs args) {
		print("HandleAdLoaded event received");
	}

	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		print("HandleFailedToReceiveAd event received with message: "+ args.Message);
	}

	public void HandleOnAdOpened(object sender, EventArgs args) {
		print("HandleAdOpened event received");
	}
	public void HandleOnAdClosed(object sender, EventArgs args) {
		RequestInterstitial();
	}
	public void HandleOnAdLeavingApplication(object sender, EventArgs args) {
		print("HandleAdLeftApplication event received");
	}

	private void RequestRewardedVideo() {
		video_is_requested = true;
		DoubleAds.SetActive(false);
		#if UNITY_ANDROID 
			string adUnitId = android_video_unit;
		#else //if UNITY_IPHONE
			string adUnitId = ios_video_unit;
		#endif

		AdRequest request = new AdRequest.Builder()
			.Build();
		rewardBasedVideo.LoadAd(request, adUnitId);
	}
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
		video_is_requested = true;
		print("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		print(
			"HandleRewardBasedVideoFailedToLoad event received with message: "
							+ args.Message);
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
		print("HandleRewardBasedVideoOpened event received");
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {
		print("HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
		video_is_requested = false;
		Firebase.Analytics.FirebaseAnalytics.LogEvent("ads_closed");
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		credit += (int)toValue.y;
		save_data();
		video_is_requested = false;
		Firebase.Analytics.FirebaseAnalytics.LogEvent("ads_awarded");

	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {
		print("HandleRewardBasedVideoLeftApplication event received");
	}

	public void ShowVideo() {
		DoubleAds.SetActive(false);
		video_is_requested = false;
		if (this.rewardBasedVideo.IsLoaded()) {
			this.rewardBasedVideo.Show();
		}
	}
	public void ShowInter() {
		if (this.interstitial.IsLoaded()) {
			this.interstitial.Show();
		} else {
			RequestInterstitial();
		}
	}
	void Update() {
		if (currentPlayer != null) {
			if (gif_enabled) {
				if (currentPlayer.state == PlayerController.State.OUT || currentPlayer.state == PlayerController.State.LANDED) {
					if (m_Record.State == Moments.RecorderState.Recording) {
						current_preview = m_Record.Pause();
					}
					if (current_preview != gif_preview.texture) {
						gif_preview.texture = current_preview;
						gif_preview.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
					}

					if (p_state == PROCESS.SAVE) {
						progressBar.value = p_progress;
					}
					if (p_state == PROCESS.SAVED) {
						p_state = PROCESS.NEW;
						ready_gif();
					}
					
				}
			}
			if (currentPlayer.state == PlayerController.State.LAND || currentPlayer.state == PlayerController.State.LANDED) {
				if (currentPlayer.is_playing) {
					game_win();
				} else {
					if (is_scoring) {
						fromValue = Vector3.Lerp(fromValue, toValue, Time.deltaTime * smoothScore);
						if (Vector3.Distance(fromValue, toValue)  > 4) {
							flipTxt.text = ((int)fromValue.x).ToString();
							landingTxt.text = landingTarget.ToString();
							comboTxt.text = 'x' + comboTarget.ToString();
							totalTxt.text = ((int)fromValue.y).ToString();
							scoreTxt.text = ((int)fromValue.z).ToString();
							coinsTxt.text = (credit+(int)fromValue.y).ToString();
						} else {
							is_scoring = false;
							flipTxt.text = ((int)toValue.x).ToString();
							landingTxt.text = landingTarget.ToString();
							comboTxt.text = 'x' + comboTarget.ToString();
							totalTxt.text = ((int)toValue.y).ToString();
							scoreTxt.text = ((int)toValue.z).ToString();

							credit += (int)toValue.y;
							coinsTxt.text = credit.ToString();

							if (scoreTarget > best) {
								best = scoreTarget;
								bestTxt.text = best.ToString();
							}

							nextBtn.GetComponent<Button>().interactable = true;
							save_data();
							m_Record.Pause();
						}
					}
				}
			}

			if (currentPlayer.state == PlayerController.State.DEAD) {
				if (currentPlayer.is_playing) {
					game_over();
				}
			}
			if (currentPlayer.state == PlayerController.State.READY) {
				if (!JumpBtn.activeSelf) {
					JumpBtn.SetActive(true);
				}
			}
		}
	}

	public void player_jump_down() {
		if (is_tuto1) {
			hide_tuto1();
			this.Invoke("show_tuto2", 1f);
		}
		m_Record.Resume();
		currentPlayer.jump_hold = true;
	}
	public void player_jump_up() {
		currentPlayer.jump_hold = false;
		JumpBtn.SetActive(false);
	}
	public void player_right_down() {
		if (is_tuto2) {
			hide_tuto2();
		}
		currentPlayer.trick1_hold = true;
	}
	public void player_right_up() {
		currentPlayer.trick1_hold = false;
	}
	public void player_left_down() {
		if (is_tuto2) {
			hide_tuto2();
		}

		currentPlayer.trick2_hold = true;
	}
	public void player_left_up() {
		currentPlayer.trick2_hold = false;
	}

	public void SetStarting(int index) {
		spawns[currentSpawn].gameObject.SetActive(false);
		currentSpawn = index;
		spawns[currentSpawn].gameObject.SetActive(true);

		if (currentSpawn < unlockedspawn) {
			nextSpawnBtn.SetActive(currentSpawn < spawns.Count-1);
		} else {
			nextSpawnBtn.SetActive(false);
		}
		prevSpawnBtn.SetActive(currentSpawn > 0);

		currentLevelTxt.text = (currentSpawn + 1).ToString();

		if (currentPlayer != null) {
			m_Camera.GetComponent<Follow>().NullVars();
			Destroy(currentPlayer.gameObject);
		}

		currentPlayer = Instantiate(CurrentPlayerGO, spawns[currentSpawn].start.transform.position, spawns[currentSpawn].start.transform.rotation).GetComponent<PlayerController>();
		currentPlayer.gameObject.SetActive(true);
		currentPlayer.movementType = spawns[currentSpawn].type;

		if (spawns[currentSpawn].type==0 || spawns[currentSpawn].type==1) {
			Animator animator = currentPlayer.GetComponentInChildren<Animator>();
			currentPlayer.clockwise = is_clock ? 1 : -1;
			animator.SetInteger("anim", anim_type);
			animator.SetBool("inverse", is_inverse);
			Vector3 euler = new Vector3(0, 0, 0);
			if (anim_type == 1) {
				euler.z = 180;
			}
			if (is_inverse) {
				euler.y = 180;
			}
			currentPlayer.transform.Find("Pivot").localRotation = Quaternion.Euler(euler);
		}

		m_Camera.GetComponent<Follow>().SetVars(currentPlayer.GetComponentInChildren<Rigidbody>().transform, spawns[currentSpawn].right.transform, spawns[currentSpawn].left.transform);
	}

	public void game_pause() {
		Time.timeScale = 0;
		GameScreen.GetComponent<Animator>().SetBool("show", false);
		PauseScreen.GetComponent<Animator>().SetBool("show", true);
		currentPlayer.is_playing = false;
		m_Record.Pause();
	}

	public void game_resume() {
		Time.timeScale = 1.2f;
		GameScreen.GetComponent<Animator>().SetBool("show", true);
		PauseScreen.GetComponent<Animator>().SetBool("show", false);
		currentPlayer.is_playing = true;
		m_Record.Resume();
	}
	public void game_finished() {
		nextBtn.SetActive(false);
		FinishedPnl.interactable = true;
		FinishedPnl.alpha = 1;
		FinishedPnl.blocksRaycasts = true;
		Firebase.Analytics.FirebaseAnalytics.LogEvent("finished_"+Application.version);
	}
	public void game_ready() {
		StartScreen.GetComponent<Animator>().SetBool("show", false);
		GameScreen.GetComponent<Animator>().SetBool("show", true);
		currentPlayer.is_playing = true;

		currentPlayer.right = currentRight;
		currentPlayer.rightspeed = Tricks_speeds[currentRight];
		currentPlayer.left = currentLeft;
		currentPlayer.leftspeed = Tricks_speeds[currentLeft];

		save_data();

		if (currentSpawn == 0 && currentLevel == 0) {
			show_tuto1();
		}
	}
	public void spawn_next() {
		if (currentSpawn < spawns.Count-1) {
			SetStarting(currentSpawn+1);
		}
	}
	public void spawn_prev() {
		if (currentSpawn > 0) {
			SetStarting(currentSpawn-1);
		}
	}

	private void show_tuto2() {
		is_tuto2 = true;
		Time.timeScale = 0.3f;
		TutoPanel2.SetActive(true);
	}

	public void hide_tuto2() {
		Time.timeScale = 1.2f;
		is_tuto2 = false;
		TutoPanel2.SetActive(false);
	}

	private void show_tuto1() {
		is_tuto1 = true;
		TutoPanel1.SetActive(true);
	}

	public void hide_tuto1() {
		is_tuto1 = false;
		TutoPanel1.SetActive(false);
	}


	
	public void game_over() {
		m_Record.Pause();
		GameScreen.GetComponent<Animator>().SetBool("show", false);
		OverScreen.GetComponent<Animator>().SetBool("show", true);
		currentPlayer.is_playing = false;
	}
	public void game_win() {
		nextBtn.GetComponent<Button>().interactable = false;
		cheerssource.Play();

		WinScreen.GetComponent<Animator>().SetBool("show", true);
		GameScreen.GetComponent<Animator>().SetBool("show", false);
		currentPlayer.is_playing = false;

		const int flipDivider = 250;

		float flips1 = 0;
		int p_flips1 = Mathf.RoundToInt(Mathf.Abs(currentPlayer.rawflips1));
		if (p_flips1 > 0) {
			flips1 = Mathf.FloorToInt(p_flips1/flipDivider);
		}

		float comboMul = 1;

		float flips2 = 0;
		int p_flips2 = Mathf.RoundToInt(Mathf.Abs(currentPlayer.rawflips2));		
		if (p_flips2 > 0) {
			flips2 = Mathf.FloorToInt(p_flips2/flipDivider);
		}

		if (flips1 > 0 && flips2 > 0) {
			comboMul = 1+flips1+flips2;
		}

		Debug.Log(currentPlayer.rawlanding);
		int landings = 0;
		if (currentPlayer.rawlanding < 0.3f) {
			landings = 5;
		} else {
			if (currentPlayer.rawlanding < 1f) {
				landings = 3;
			} else {
				if (currentPlayer.rawlanding < 2.5f) {
					landings = 2;
				} else {
					landings = 1;
				}
			}
		}

		flipTarget = Mathf.Abs((int)(flips1+flips2));
		landingTarget = landings;
		comboTarget = Mathf.Abs((int)comboMul);
		totalTarget = Mathf.Abs((int)((landings+flips1+flips2)*comboMul));

		int pscore1 = Mathf.RoundToInt(50-currentPlayer.rawlanding*10);
		int pscore2 = Mathf.RoundToInt((flips1+flips2)*10);
		scoreTarget = Mathf.Abs((int)(UnityEngine.Random.Range(0, 5)+comboMul*(pscore1+pscore2)));


		fromValue = new Vector3(0,0,0);
		toValue = new Vector3(flipTarget, totalTarget, scoreTarget);
		is_scoring = true;
		if (scoreTarget > best) {
			newbestTxt.enabled = true;
		} else {
			newbestTxt.enabled = false;
		}
		if (video_is_requested) {
			if (rewardBasedVideo.IsLoaded()) {
				DoubleAds.SetActive(true);
			}
		} else {
			RequestRewardedVideo();
		}
	}
	public void win_double() {
		ShowVideo();
	}
	public void win_next() {
		m_Record.Stop();
		Resources.UnloadUnusedAssets();
		if (currentSpawn+1 > unlockedspawn) {
			unlockedspawn = currentSpawn+1;
			PlayerPrefs.SetInt("level"+currentLevel+"_spawn", unlockedspawn);
			PlayerPrefs.Save();
		}
		if (!rewardBasedVideo.IsLoaded()) {
			RequestRewardedVideo();
		}
		if (is_scoring) {
			is_scoring = false;
			flipTxt.text = ((int)toValue.x).ToString();
			landingTxt.text = landingTarget.ToString();
			comboTxt.text = 'x' + comboTarget.ToString();
			totalTxt.text = ((int)toValue.y).ToString();
			scoreTxt.text = ((int)toValue.z).ToString();

			credit += (int)toValue.y;
			coinsTxt.text = credit.ToString();

			if (scoreTarget > best) {
				best = scoreTarget;
				bestTxt.text = best.ToString();
			}

			save_data();
		}
		if (currentSpawn+1 < spawns.Count) {
			SetStarting(currentSpawn+1);
			StartScreen.GetComponent<Animator>().SetBool("show", true);
			WinScreen.GetComponent<Animator>().SetBool("show", false);
			if (gif_enabled) {
				refresh_gif();
			}
		} else {
			Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLevelEnd,
				new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterLevelName, currentLevel),
				new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterSuccess, "success"));
			if (currentLevel+1 < max_level) {
				currentLevel++;
				PlayerPrefs.SetInt("level", currentLevel);
				if (currentLevel > unlockedLevel) {
					Firebase.Analytics.FirebaseAnalytics.LogEvent("unlocked_level_"+currentLevel);
					unlockedLevel = currentLevel;
					PlayerPrefs.SetInt("level_unlocked", unlockedLevel);
				}
				PlayerPrefs.SetInt("selector", 1);
				PlayerPrefs.Save();
				SceneManager.LoadScene("Menu");
			} else {
				game_finished();
			}
		}
	}

	public void change_right() {
		currentRight = (currentRight+1)%s_Tricks.Length;
		if (currentRight == currentLeft) {
			currentRight = (currentRight+1)%s_Tricks.Length;
		}
		rightImg.sprite = s_Tricks[currentRight];
		rightGameImg.sprite = s_Tricks[currentRight];

	}
	public void change_left() {
		currentLeft = (currentLeft+1)%s_Tricks.Length;
		if (currentLeft == currentRight) {
			currentLeft = (currentLeft+1)%s_Tricks.Length;
		}
		leftImg.sprite = s_Tricks[currentLeft];
		leftGameImg.sprite = s_Tricks[currentLeft];

	}

	public void setCurrentPosition() {
		switch (currentPosition) {
			case 0:
				is_inverse = false;
				anim_type = 0;
			break;
			case 1:
				is_inverse = true;
				anim_type = 0;
			break;
			case 2:
				is_inverse = true;
				anim_type = 1;
			break;
			case 3:
				is_inverse = false;
				anim_type = 1;
			break;
			default:
				is_inverse = false;
				anim_type = 0;
			break;
		}
		positionImg.sprite = s_Positions[currentPosition];
	}

	public void change_position() {
		currentPosition = (currentPosition+1)%4;
		setCurrentPosition();
		SetStarting (currentSpawn);
	}
	public void change_clock() {
		is_clock = !is_clock;
		clockImg.sprite = s_Clocks[is_clock ? 0 : 1];
		SetStarting(currentSpawn);
	}
	public void start_over() {
		Destroy(currentPlayer.gameObject);
		SetStarting(0);

		StartScreen.GetComponent<Animator>().SetBool("show", true);
		OverScreen.GetComponent<Animator>().SetBool("show", false);
	}
	public void continue_over() {
		Firebase.Analytics.FirebaseAnalytics.LogEvent("game_over");
		m_Record.Stop();
		Resources.UnloadUnusedAssets();
		Destroy(currentPlayer.gameObject);
		SetStarting(currentSpawn);

		StartScreen.GetComponent<Animator>().SetBool("show", true);
		OverScreen.GetComponent<Animator>().SetBool("show", false);
	}
	public void ads_continue() {
		continue_over();
	}

	public void char_select() {
		Time.timeScale = 1.2f;
		SceneManager.LoadScene("Menu");
	}

	private void refresh_gif() {
		if (onoff.activeSelf == gif_enabled) {
			onoff.SetActive(!gif_enabled);
		}
		if (Panel0.activeSelf != gif_enabled) {
			Panel0.SetActive(gif_enabled);
		}
		Panel1.SetActive(true);
		Panel2.SetActive(false);
		Panel3.SetActive(false);
		MaskOverlay.SetActive(false);
		progressBar.value = 0f;
		p_state = PROCESS.NEW;				
		gif_preview.color = new UnityEngine.Color(1f, 1f, 1f, 0f);
	}

	public void toggle_gif() {
		gif_enabled = !gif_enabled;
		refresh_gif();
	}

	public void prepare_gif() {		
		current_preview = m_Record.Pause();
		gif_preview.texture = current_preview;
		gif_preview.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
		MaskOverlay.SetActive(true);
		m_Record.Save("SchoolGym_"+gifs_count);
		gifs_count++;		
		save_data();
		Panel1.SetActive(false);
		Panel2.SetActive(true);
		Panel3.SetActive(true);

		Panel3.SetActive(true);
		
	}
	private void ready_gif() {
		MaskOverlay.SetActive(false);
		progressBar.value = 0f;
		Panel1.SetActive(false);
		Panel2.SetActive(true);
		Panel3.SetActive(false);
	}
	public void open_gif() {
		string sharetext;
		if (Application.systemLanguage == SystemLanguage.English) {
			sharetext = ShareGif_messages[UnityEngine.Random.Range(0, ShareGif_messages.Length)] + " #SchoolGym";
		} else {
			sharetext = " #SchoolGym";
		}
		
		if (Panel1.activeSelf) {
			prepare_gif();
		} else {
			if (Panel3.activeSelf == false) {
				new NativeShare().AddFile(current_file).SetText(sharetext).Share();
				Firebase.Analytics.FirebaseAnalytics.LogEvent("shared_gif");
			}
		}
	}

	public void open_screen() {
		ShareBtn.interactable = false;
		ScreenCapture.CaptureScreenshot("SchoolGym"+screens_count+".png");
		this.Invoke("sharescreen", 0.3f);
	}
	public void sharescreen() {
		if(File.Exists(Application.persistentDataPath + "/" + "SchoolGym"+screens_count+".png")) { 
			string sharetext;
			if (Application.systemLanguage == SystemLanguage.English) {
				sharetext = ShareScreen_messages[UnityEngine.Random.Range(0, ShareScreen_messages.Length)] + " #SchoolGym";
			} else {
				sharetext = " #SchoolGym";
			}
			new NativeShare().AddFile(Application.persistentDataPath + "/" + "SchoolGym"+screens_count+".png").SetText(sharetext).Share();
			screens_count++;
			save_data();
			ShareBtn.interactable = true;
			Firebase.Analytics.FirebaseAnalytics.LogEvent("shared_screen");
		} else {
			this.Invoke("sharescreen", 0.3f);
		}
	}

	public void open_leaderboard() {
		if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) {
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventSignUp,		
		// Method of sign-up (for example, FTP, Email, etc.). The parameter value must be
		//  string, 100 characters or fewer.
        		Firebase.Analytics.FirebaseAnalytics.ParameterSignUpMethod, "google_signup");
					submit_score();
				}
			});
		} else {
			submit_score();
		}
  	}

	private void submit_score() {
		Debug.Log("SENDING score");
		int uscore = best;
		if (scoreTarget > best) {
			uscore = scoreTarget;
		}
		Social.ReportScore(uscore, "LEADERBOARD_ID", (bool success) => {
			if (success) {
				Firebase.Analytics.FirebaseAnalytics.LogEvent("google_leaderboard");
				GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID");
			} else {
				Debug.Log("failed sending Score");
			}
		});
	}
	public void open_rate() {
		Application.OpenURL(rate_url);
	}
	public void open_fb() {
		Application.OpenURL(fb_url);
	}
	public void open_tw() {
		Application.OpenURL(tw_url);
	}
	public void open_google() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.bradaria.fliprage");
	}
	public void load_data() {
		best = PlayerPrefs.GetInt("best", 0);
		credit = PlayerPrefs.GetInt("credit", 0);
		mat_name = PlayerPrefs.GetString("name", "0");
		currentLevel = PlayerPrefs.GetInt("level", 0);
		unlockedLevel = PlayerPrefs.GetInt("level_unlocked", 0);
		currentRight = PlayerPrefs.GetInt("right", 0);
		currentLeft = PlayerPrefs.GetInt("left", 1);
		currentPosition = PlayerPrefs.GetInt("position", 0);
		screens_count = PlayerPrefs.GetInt("screens", 0);
		gifs_count = PlayerPrefs.GetInt("gifs", 0);
		unlockedspawn = PlayerPrefs.GetInt("level"+currentLevel+"_spawn", 0);
	}
	public void save_data() {
		PlayerPrefs.SetInt("best", best);
		PlayerPrefs.SetInt("credit", credit);
		PlayerPrefs.SetInt("level", currentLevel);
		PlayerPrefs.SetInt("level_unlocked", unlockedLevel);
		PlayerPrefs.SetInt("right", currentRight);
		PlayerPrefs.SetInt("left", currentLeft);
		PlayerPrefs.SetInt("position", currentPosition);
		PlayerPrefs.SetInt("screens", screens_count);
		PlayerPrefs.SetInt("gifs", gifs_count);
		PlayerPrefs.SetInt("level"+currentLevel+"_spawn", unlockedspawn);
		PlayerPrefs.Save();
	}


}

/*
 * Manages AdMob banner, two medium-rectangle and rewarded-video ads for a Unity scene. Start
 * preloads both rectangles and hides them, then hooks the rewarded-video events before loading the
 * first video. Each show method creates its view on the first call and re-shows the existing one
 * after that. The rectangle hide methods also request a new ad. The rewarded-video singleton
 * reports reward and close to GameControllerScript, and the close handler loads the next video.
 */
using UnityEngine;

using GoogleMobileAds.Api;

public class AdMob : MonoBehaviour {

	public string Android_BannerID;	//バナー広告ID
	public string iOS_BannerID;

	public string Android_RectID;	//レクタングル広告ID
	public string iOS_rectID;

	public string Android_RectID2;	//レクタングル広告ID
	public string iOS_rectID2;

	public string Android_MovieID;
	public string iOS_MovieID;
	

	/// <summary>
	/// Each view stays null until its Request method runs; the show and hide methods test for null
	/// to decide between creating and re-showing.
	/// </summary>
	BannerView bannerView;
	BannerView rectView;
	BannerView rectView2;
	RewardBasedVideoAd rewardBasedVideo;

	//ゲーム中はバナー表示しない。
	public GameObject mainCamera;
	public GameObject gameController;

	void Awake() {

	}

	void Start () {
		// Loading then hiding at start keeps a rectangle view in place, so a later showRect only
		// needs Show.
		RequestRect();
		rectView.Hide();


		RequestRect2();
		rectView2.Hide();
		// RegistHandler assigns rewardBasedVideo from the singleton, so it must run before
		// RequestRewardBasedVideo, which dereferences that field.
		RegistHandler();
		RequestRewardBasedVideo();

	}

	//specialページ呼び出し時
	public void showBanner() {

		//一部のページで表示しないようにする
		if(mainCamera.GetComponent<MainCameraScript>().isBannershow == false) {
			return;
		}
		// Records 1 in MainCameraScript.usingBannerKind before showing; the banner view is only
		// created and loaded on the first call.
		mainCamera.GetComponent<MainCameraScript>().usingBannerKind = 1;
		if(bannerView == null) {
			RequestBanner();
		}
		else {
			bannerView.Show();
		}
	}

	public void hideBanner() {
		if(bannerView != null) {
			bannerView.Hide();
		}
	}

	private void RequestBanner() {
		bannerView = new BannerView(Android_BannerID, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}


	//ボーナスページ呼び出し時
	public void showRect() {

		//一部のページで表示しないようにする
		if(mainCamera.GetComponent<MainCameraScript>().isRectshow == false) {
			return;
		}
		mainCamera.GetComponent<MainCameraScript>().usingRectKind = 1;
		if(rectView == null) {
			RequestRect();
		}
		else {
			rectView.Show();
		}
	}
	public void hideRect() {
		if(rectView != null) {
			rectView.Hide();
			// Requesting a new ad right after hiding means the next showRect re-shows a view that
			// has loaded another ad.
			AdRequest request = new AdRequest.Builder().Build();
			rectView.LoadAd(request);
		}
	}

	private void RequestRect() {
		rectView = new BannerView(Android_RectID, AdSize.MediumRectangle, AdPosition.Bottom);

		AdRequest request = new AdRequest.Builder()
				.Build();


		rectView.LoadAd(request);
	}


	//ボーナスページ呼び出し時
	public void showRect2() {
		if(rectView2 == null) {
			RequestRect2();
		}
		else {
			rectView2.Show();
		}
	}
	public void hideRect2() {
		if(rectView2 != null) {
			rectView2.Hide();
			AdRequest request = new AdRequest.Builder().Build();
			rectView2.LoadAd(request);
		}
	}
	private void RequestRect2() {
		// Centred on screen, unlike the bottom-anchored rectangle built in RequestRect.
		rectView2 = new BannerView(Android_RectID2, AdSize.MediumRectangle, AdPosition.Center);
		
		AdRequest request = new AdRequest.Builder()
				.Build();
		
		
		rectView2.LoadAd(request);
	}


	private void  RequestRewardBasedVideo() {

		AdRequest request = new AdRequest.Builder()
				.Build();



		rewardBasedVideo.LoadAd(request, Android_MovieID);
	}



	/// <summary>
	/// ムービー広告の準備具合を判定して表示できるかチェックする。
	/// </summary>
	/// <returns><c>true</c> movieRewardが準備できている時。<c>false</c> そうでない時。.</returns>
    public bool isPreparedMovieReward() {
		// Callers can check this before PlayRewardBasedVideo, which does nothing when no video is
		// loaded.
		return rewardBasedVideo.IsLoaded();
	}

	public void PlayRewardBasedVideo () {
		if (rewardBasedVideo.IsLoaded()) {
			rewardBasedVideo.Show();
		}
	}

	void RegistHandler() {
		// Get singleton reward based video ad reference.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		
		// RewardBasedVideoAd is a singleton, so handlers should only be registered once.
		this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
		this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
		this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

	}

	private void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args) {

	}
	
	private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {

	}
	
	private void HandleRewardBasedVideoOpened(object sender, System.EventArgs args) {

	}
	
	private void HandleRewardBasedVideoStarted(object sender, System.EventArgs args) {

	}
	
	/// <summary>
	/// Called by the singleton when the viewer earns the reward; the game controller is told
	/// playback finished.
	/// </summary>
	private void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		gameController.GetComponent<GameControllerScript>().MovieRewardCallbackFinishedPlaying();
	}
	
	public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args) {
		gameController.GetComponent<GameControllerScript>().MovieRewardCallbackAdClose();
		// Loads again after every close so a video can be ready for the next PlayRewardBasedVideo
		// call.
		RequestRewardBasedVideo();
	}
		
	private void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args) {

	}
}

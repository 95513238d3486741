/*
 * Runs the startup step that refreshes a remote key/value config and decides whether a privacy
 * notice must be shown before the "intro" scene. Start sets the language, hides the privacy
 * widgets and shows the logo. When the network is reachable and the download interval has passed,
 * a coroutine fetches the config and copies every "key=value" line into PlayerPrefs. Either way
 * control ends in CheckPrivacyUpdate, which either loads the intro scene or fills and shows the
 * notice. The codice_privacy field carries the version that AcceptPrivacy stores.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class RemoteConfig : MonoBehaviour {

 void Start () {
        Localization.language = Master.CurrentLanguage;

        if (goPrivacyText != null)
            goPrivacyText.SetActive(false);

        if (goAcceptButton != null)
            goAcceptButton.SetActive(false);

        if (goLogo != null)
            goLogo.SetActive(true);

        if (goLinkButton != null)
            goLinkButton.SetActive(false);

        if (ResetPrivacyPlaypref)
            PlayerPrefs.SetString("PRIVACY_VER", string.Empty);

        codice_privacy = PlayerPrefs.GetString("PRIVACY_VER", string.Empty);

        Debug.LogFormat("RC Application.internetReachability: {0}", Application.internetReachability);

        bool reachability = Application.internetReachability != NetworkReachability.NotReachable;

        // The last download time is stored as a tick count, and the default "0" means the year 1,
        // so a first run always passes; with an interval of 24, a download at 10:00 allows the
        // next one after 10:00 the following day.
        bool hourCheck = CheckHoursInterval == 0 || System.DateTime.Now > new System.DateTime(long.Parse(PlayerPrefs.GetString("LastDownloadConfig", "0"))).AddHours(CheckHoursInterval);
        bool canDownload = reachability && hourCheck;

        if (canDownload)
            StartCoroutine(DownloadRemoteConfig());
        else
            CheckPrivacyUpdate();
	}

 void Update() {
  if (Input.GetKeyDown(KeyCode.Escape))
   Application.Quit();
 }

 /// <summary>
 /// Hours between downloads; 0 makes every start download.
 /// </summary>
 public float CheckHoursInterval = 24;
 string codice_privacy = string.Empty;
 /// <summary>
 /// Seconds the download may take before it counts as a timeout.
 /// </summary>
 private const float timeout = 5;

 IEnumerator DownloadRemoteConfig() {

  Debug.LogFormat("RC _________________________________");
  Debug.LogFormat("RC start at {0}", Time.time);

  // The time is recorded before the request, so a failed or timed-out attempt also starts a new
  // interval.
  PlayerPrefs.SetString("LastDownloadConfig", System.DateTime.Now.Ticks.ToString());

  string cfg_url = string.Empty;

  if (Master.LiteVersion){
        // With a market value "Foo", a lite build fetches "{prefix}/cfg_foo.txt" and a pro build
        // fetches "{prefix}/cfg_pro_foo.txt".
        cfg_url = string.Format("{0}/cfg_{1}.txt", ConfigUrlPrefix, Master.Market.ToString().ToLower());
  }else{
   cfg_url = string.Format("{0}/cfg_pro_{1}.txt", ConfigUrlPrefix, Master.Market.ToString().ToLower());
  }


    Debug.Log(cfg_url);
 
  WWW w = new WWW(cfg_url);
  
  float duration = 0;
  
  // Polls once per frame, adding frame time, until the request finishes, reports an error, or the
  // elapsed time reaches the timeout.
  while (!w.isDone && duration < timeout && w.error == null) {
   duration += Time.deltaTime;
            yield return null;
  }
  
  Debug.LogFormat("RC w.isDone {0}", w.isDone);
  Debug.LogFormat("RC duration {0}", duration);
  Debug.LogFormat("RC w.error {0}", w.error);

  if (duration < timeout) {
   if (string.IsNullOrEmpty(w.error)) {
    string text = w.text;
    Debug.Log("REMOTE CONFIG: " + w.text);
    
    if (!string.IsNullOrEmpty(text)) {
     
     try {
      string[] lines = text.Split('\n');
      
      foreach (string line in lines) {
       if (line.Contains("=")) {
        // The key is the text before the first '=' and the value is everything after it, so
        // "A=b=c" stores "b=c" under "A". Lines without '=' are skipped.
        PlayerPrefs.SetString(line.Split('=')[0], line.Substring(line.IndexOf('=') + 1));
        
        Debug.LogFormat("RC line {0}", line);
       }
      }
      
      Debug.Log("RC updated");
      
      RAnalytics.DesignEvents("REMOTECONFIG", "Updated");
     } catch (System.Exception ex) {
      Debug.Log("RC parsing error " + ex);
      RAnalytics.DesignEvents("REMOTECONFIG", "ParsingError");
     }
    } else {
     Debug.Log("RC empty");
     RAnalytics.DesignEvents("REMOTECONFIG", "Empty");
    }
   } else {
    Debug.Log("RC download error " + w.error);
    RAnalytics.DesignEvents("REMOTECONFIG", "DownloadError");
   }
  } else {
   Debug.Log("RC timout");
   RAnalytics.DesignEvents("REMOTECONFIG", "Timeout");
  }
  Debug.LogFormat("RC end at {0}", Time.time);
  Debug.LogFormat("RC _________________________________"); 

  // Runs after every outcome, so startup always continues with cached or fresh values.
  CheckPrivacyUpdate();   
 }

 void CheckPrivacyUpdate() {
  string ps = PlayerPrefs.GetString("PRIVACY_SHOW", "NO");
  bool _privacy_show = ps.Equals("YES");
  
  string codice_privacy_remote = PlayerPrefs.GetString("PRIVACY_REMOTE_VER", string.Empty);
  
  // The && binds first, so the intro loads when the notice is off or the accepted version is
  // non-empty and equals the remote one. For example, with "3" accepted, a remote "3" skips the
  // notice and a remote "4" shows it.
  if (!_privacy_show || codice_privacy != string.Empty && codice_privacy == codice_privacy_remote) {
   LoadIntroScene();
  } else {

   // Kept so that AcceptPrivacy saves the version the user actually saw.
   codice_privacy = codice_privacy_remote;

   UILabel tp = goPrivacyText.GetComponent<UILabel>();

   string language = "EN";

   // Picks the suffix of the language-specific config keys; unlisted languages fall back to EN.
   switch(Localization.language)
  {
   case "english": language = "EN"; break;
   case "italian": language = "IT"; break;
   case "french": language = "FR"; break;
   case "german": language = "DE"; break;
   case "spanish": language = "ES"; break;
   case "chinese": language = "ZH"; break;
   case "russian": language = "RU"; break;
   case "japanese": language = "JP"; break;
   case "korean": language = "KR"; break;
   case "portuguese": language = "PT"; break;
   default : language = "EN"; break;
  }

   titleLabel.text = PlayerPrefs.GetString("PRIVACY_TITLE_"+language, string.Empty);
   tp.text = PlayerPrefs.GetString("PRIVACY_TEXT_"+language, string.Empty);
   linkLabel.text = PlayerPrefs.GetString("PRIVACY_LINK_LABEL_"+language, string.Empty);
   acceptLabel.text = PlayerPrefs.GetString("PRIVACY_ACCEPT_LABEL_"+language, string.Empty);

   if (goPrivacyText != null)
    goPrivacyText.SetActive(true);
   
   if (goAcceptButton != null)
    goAcceptButton.SetActive(true);
   
   if (goLogo != null)
    goLogo.SetActive(false);
   
   if (goLinkButton != null)
    goLinkButton.SetActive(true);
   
  }
 }

 void LoadIntroScene() {
  SceneManager.LoadScene("intro");
 }

 public void GoToPrivacyLink() {
  string url = PlayerPrefs.GetString("PRIVACY_LINK", "http://games-studio.example/PRIVACY/");
  
  if (!string.IsNullOrEmpty(url)) {
   Application.OpenURL(url);
  }
 }
 
 public void AcceptPrivacy() {
  // Storing this version makes later checks skip the notice until the remote version changes.
  PlayerPrefs.SetString("PRIVACY_VER", codice_privacy);
  LoadIntroScene();
 }
 
 public string ConfigUrlPrefix;

 public GameObject goAcceptButton;
 public GameObject goPrivacyText;
 public GameObject goLogo;
 public GameObject goLinkButton;

 /// <summary>
 /// When set, Start clears the accepted version so the notice is offered again.
 /// </summary>
 public bool ResetPrivacyPlaypref;

 public UILabel titleLabel;
 public UILabel linkLabel;
 public UILabel acceptLabel;
}

using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleScene : MonoBehaviour
{
	/// <summary>
	/// Seconds the title stays up before moving on.
	/// </summary>
	private float _delayTime = 3.0f;

	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		if (_delayTime > 0f)
		{
			_delayTime -= Time.unscaledDeltaTime;	

			if (_delayTime <= 0f)
			{
				CVJson userData = DataController.loadFileToJson("UserData", true, true, true);
				// Starting the ads cooldown at launch means no interstitial in the first two
				// minutes of a session.
				userData[CET.kAdsViewTime].ToLong = System.DateTime.Now.Ticks;
				DataController.saveJsonToFile(userData, "UserData", false);

				SceneManager.LoadScene("Test");
			}
		}
	}
}

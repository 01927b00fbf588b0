/*
 * Shows and hides a notice popup by switching its own GameObject on and off, and opens external
 * links chosen by an integer index.
 */
using UnityEngine;

public class PoserInGameNoticePopupController : MonoBehaviour {

	public void OnClickClose(){
		gameObject.SetActive (false);
	}

	public void OpenPopup(){
		gameObject.SetActive (true);
	}

	public void OnClickGoInfo(){
		OpenUrl (13);
	}

	public void OpenUrl(int _index){
		// Any index outside 6 to 13 matches no case, so url stays empty and is still passed to
		// Application.OpenURL.
		string url = string.Empty;
		switch (_index) {
		case 6:
			url = "http://studio-blog.example/18";          //홈페이지
			break;
		case 7:
			url = "http://studio-blog.example/11";          //튜토리얼 
			break;
		case 8:
			url = "https://video.example/watch?v=sample01"; //유튜브 
			break;
		case 9:
			url = "https://social.example/studio";              //트위터
			break;
		case 10:
			url = "https://social-page.example/studio/";        //페이스북
			break;
		case 11:
			url = "http://app-home.example";                       //포져 홈페이지
			break;
		case 12:
			url = "http://short-link.example/games_dl";          //게임들
			break;
		case 13:
			url = "market://details?id=com.example.appid";          //포져 다운로드
			break;
		}
		Application.OpenURL (url);
	}
}

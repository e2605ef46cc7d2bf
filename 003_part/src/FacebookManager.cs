/*
 * Posts a player's score to a remote score service and fetches its top-ten table, reporting
 * results to other scripts by BroadcastMessage. postScore posts the form, and when the request
 * ends it broadcasts Submitted or ErrorSubmitting, which CombatArenaGUI handles. GetScores waits
 * 0.2 seconds, requests the ten highest scores in descending order as XML, and broadcasts
 * PlayerScores with the response.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class FacebookManager : MonoBehaviour
{

    public enum State
    {
        Enter,
        Table,
    }

    private string user_id;
    public string user_name;
    private string postText;
    private string pointsStr;
    private bool facebookConnected;

    public Texture2D background;
    public Texture shareButton;
    public Texture facebookButton;
    public Texture twitterButton;
    public Texture retryButton;
    public Texture gameOver;
    public Texture followUs;

    public int lineHeight;
    public int numberX;
    public int nameX;
    public int scoreX;

    public GUIStyle style;
    public GUIStyle buttonStyle;
    public GUIStyle inputStyle;
    public GUIStyle leaderboardStyle;

    public State currentState;
    private bool submitted;

    public Rect enterNamePos = new Rect();
    public Rect sharebuttonPos = new Rect();
    public Rect facebookbuttonPos = new Rect();
    public Rect twitterbuttonPos = new Rect();
    public Rect labelPos = new Rect();
    public Rect retryPos = new Rect();
    public Rect gameOverRect = new Rect();
    public Rect LeaderBoardRect = new Rect();
    public Rect followUsPos = new Rect();

    private string PlayerName = "Enter your name";
    public string btnText = "Submit";

    private XmlDocument xmlScores = new XmlDocument();

    /// <summary>
    /// Expects three entries: name, the score as integer text (int.Parse throws on anything else),
    /// and the game id, in the order CombatArenaGUI.EnterScore builds them.
    /// </summary>
    public void postScore(string[] nameScoreGameId)
    {
        string name = nameScoreGameId[0];
        int score = int.Parse(nameScoreGameId[1]);
        string gameId = nameScoreGameId[2];

        string url = "https://www.scoreoid.com/api/createScore";

        WWWForm form = new WWWForm();
        form.AddField("api_key", "YOUR_SCOREOID_API_KEY");
        form.AddField("game_id", gameId);
        form.AddField("response", "xml");
        form.AddField("username", name);
        form.AddField("score", score);

        WWW www = new WWW(url, form);

        StartCoroutine(WaitForRequest(www));
    }

    public void GetScores(string gameId)
    {
        StartCoroutine(GetTheScores(gameId));
    }

    private IEnumerator GetTheScores(string gameId)
    {
        // After the delay the request starts, and a second coroutine waits for its response.
        yield return new WaitForSeconds(0.2f);


        string url = "https://www.scoreoid.com/api/getScores";

        WWWForm form = new WWWForm();
        form.AddField("api_key", "YOUR_SCOREOID_API_KEY");
        form.AddField("game_id", gameId);
        form.AddField("response", "xml");
        form.AddField("order_by", "score");
        form.AddField("order", "desc");
        form.AddField("limit", "10");

        WWW www = new WWW(url, form);

        StartCoroutine(WaitForScoreBoard(www, gameId));

    }

    private IEnumerator WaitForRequest(WWW www)
    {

        yield return www;

        // check for errors
        if (www.error == null)
        {
            // Under default options Unity logs an error if no component here or in a child has a
            // Submitted method.
            BroadcastMessage("Submitted");
            Debug.Log("WWW Ok!: " + www.text);
        }
        else
        {
            BroadcastMessage("ErrorSubmitting");
            Debug.Log("WWW Error: " + www.error);
        }
    }

    private IEnumerator WaitForScoreBoard(WWW www, string gameId)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            // The game id and response text are joined with no separator; DontRequireReceiver lets
            // this pass silently with no listener.
            BroadcastMessage("PlayerScores", gameId + www.text, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }

    }


}

/*
 * Uploads a score with an MD5 check value, then downloads a plain-text score list and splits it
 * into newline-separated names and scores strings. The public methods only start coroutines, and a
 * successful upload starts a fresh download. The download is split into non-empty lines and its
 * last three lines are dropped. The rest is split on spaces and newlines: tokens that parse as
 * integers go to playerScores and all others go to playerNames.
 */
using UnityEngine;
using System.Collections;
using System.Text;


public class OnlineScores : MonoBehaviour
{

    private string[] lines;
    private int numberOfScoresToDisplay;

    private readonly string secretKey = "YOUR_SECRET_KEY";
    private string addScoreURL = "http://scores.example/combatarenaaddscore.php?";
    private string highscoreURL = "http://scores.example/combatarenadisplay.php";

    private string playerNames = string.Empty;
    private string playerScores = string.Empty;
    private string scoreText = string.Empty;

    public void DownloadScores()
    {
        StartCoroutine(GetScores());
    }

    public void UploadScores(string playerName, int score, int index)
    {
        StartCoroutine(PostScores(playerName, score, index));
    }

    IEnumerator GetScores()
    {

        WWW hs_get = new WWW(highscoreURL);
        yield return hs_get;
        
        if (hs_get.error != null)
        {
            print("There was an error getting the high score: " + hs_get.error);
            // On failure the names text holds the error message and the scores text keeps its
            // previous contents.
            playerNames = "Connection error";
        }
        else
        {
            char[] delimiters = new char[] { '\r', '\n' };
            lines = hs_get.text.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
            // Four fewer than the line count, e.g. 14 lines give 10.
            numberOfScoresToDisplay = lines.Length - 4;
            scoreText = ConvertStringArrayToString(lines);
            ConvertToTwoArrays(scoreText);
        }
    }

    IEnumerator PostScores(string name, int score, int index)
    {
        // The check value hashes name, score digits and key joined with no separators; the key
        // itself is not sent.
        string hash = MD5Test.Md5Sum(name + score + secretKey);

        // Only the name is URL-escaped, because the score is plain digits and the hash is hex.
        string post_url = addScoreURL + "name=" + WWW.EscapeURL(name) + "&score=" + score + "&hash=" + hash;

        // Post the URL to the site and create a download object to get the result.
        WWW hs_post = new WWW(post_url);
        yield return hs_post; // Wait until the download is done

        if (hs_post.error != null)
        {
            print("There was an error posting the high score: " + hs_post.error);
        }
        else
        {
            StartCoroutine(GetScores());
        }
    }

    private string ConvertStringArrayToString(string[] array)
    {
        // Concatenate all the elements into a StringBuilder.
        StringBuilder builder = new StringBuilder();
        // Keeps all but the last three lines, so 13 lines keep indices 0–9 and fewer than four
        // keep nothing.
        for (int i = 0; i < array.Length - 3; i++)
        {
            builder.Append(array[i]);
            builder.Append('\n');
        }
        return builder.ToString();
    }

    private void ConvertToTwoArrays(string scoreLines)
    {
        StringBuilder namesBuilder = new StringBuilder();
        StringBuilder scoresBuilder = new StringBuilder();

        char[] split = { ' ', '\n' };

        string[] text = scoreLines.Split(split);

        foreach (string txt in text)
        {
            print(txt.ToString());
        }

        // Each line ends in '\n', so the split ends with an empty token that this bound skips.
        // E.g. "Ann 50\nBob 40\n" gives names "Ann","Bob" and scores "50","40". A name with spaces
        // adds one names line per word.
        for (int i = 0; i < text.Length - 1; i++)
        {
            if (IsNumeric(text[i]))
            {
                scoresBuilder.Append(text[i]);
                scoresBuilder.Append("\n");
            }
            else
            {
                namesBuilder.Append(text[i]);
                namesBuilder.Append("\n");
            }
        }
        playerNames = namesBuilder.ToString();
        playerScores = scoresBuilder.ToString();
    }

    /// <summary>
    /// Uses int.TryParse, so negative numbers count as scores, while decimals and values beyond
    /// Int32 go to names.
    /// </summary>
    private bool IsNumeric(string s)
    {
        int n;
        return int.TryParse(s, out n);

    }

}

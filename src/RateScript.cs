/*
 * Star-rating popup that sends low ratings to a feedback email and higher ones to the store page.
 * Start gathers the star images; btnStarClicked fills them and sets currentStars; btnRate reads
 * that count to choose where to go.
 */
using System.Collections.Generic;
using UnityEngine;

public class RateScript : BasePanel {
    public Texture emptyStar;
    public Texture fullStar;

    List<GameObject> stars;

    public GameObject starsRoot;

    string rateUsURL = "market://details?id=com.example.fashiondoll";

    /// <summary>
    /// Defaults to 1, so rating without touching a star takes the email path.
    /// </summary>
    private int currentStars = 1;


    void Start()
    {
        stars = new List<GameObject>();
        foreach (Transform child in starsRoot.transform)
        {
            stars.Add(child.gameObject);
        }
        currentStars = 1;
    }

    private void DisableAll()
    {
        foreach (GameObject go in stars)
        {
            go.GetComponent<UITexture>().mainTexture = emptyStar;
        }
    }

    /// <summary>
    /// DisableAll runs first so that lowering the rating empties the stars above it. A count above
    /// stars.Count throws.
    /// </summary>
    private void Enable(int count)
    {
        DisableAll();

        for (int i = 0; i < count; i++)
        {
            stars[i].GetComponent<UITexture>().mainTexture = fullStar;
        }
    }

    public void btnStarClicked(GameObject star)
    {   
        // The star object's name is its rating, so it must parse as an integer. Example: a star
        // named "4" fills stars[0] to stars[3].
        int starCount = int.Parse(star.gameObject.name);
        Enable(starCount);
        currentStars = starCount;
    }

    public void btnNotNow()
    {
        GoogleAnalytics.LogEvent(Constants.GA_CATEGORY_FEEDBACK, Constants.GA_ACTION_NOTNOW, Constants.GA_LABEL_NO_FEEDBACK, 0);
        GameNavigationController.Instance.PopMenu();
    }

    public void btnRate()
    {
        GameNavigationController.Instance.PopMenu();
        
        // A rating of 1 or 2 stars opens an email; 3 or more opens the store link.
        if (currentStars <= 2)
        {
            GoogleAnalytics.LogEvent(Constants.GA_CATEGORY_FEEDBACK, Constants.GA_ACTION_RATE, Constants.GA_LABEL_EMAIL, 0);
            SendEmail();
        }
        else
        {
            GoogleAnalytics.LogEvent(Constants.GA_CATEGORY_FEEDBACK, Constants.GA_ACTION_RATE, Constants.GA_LABEL_STORE, 0);
            Application.OpenURL(rateUsURL);
        }
    }

    void SendEmail()
    {
        string email = "feedback@studio.example";
        string subject = MyEscapeURL("Deficiencies in Fashion Doll");
        string body = MyEscapeURL("Hello! Following is what you think can improve the game Fashion Doll\n");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+","%20");
    }
}

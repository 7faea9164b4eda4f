/*
 * Shows conversation text under a child named Canvas: the intro is visible at start, the question
 * and goodbye texts replace each other, and ending the conversation hides all three. Start must
 * run before the other methods, since it finds these objects.
 */
using UnityEngine;

public class scrDialogueControl : MonoBehaviour
{
    private GameObject HandQuestion;
    private GameObject HandGoodbye;
    private GameObject Intro;
    
    private scrPlayerMovement Controls;

    private void Start()
    {
        HandGoodbye = transform.Find("Canvas").Find("TxtHandGoodbye").gameObject;
        HandQuestion = transform.Find("Canvas").Find("TxtHandQuestion").gameObject;
        Intro = transform.Find("Canvas").Find("TxtIntro").gameObject;
        HandGoodbye.SetActive(false);
        HandQuestion.SetActive(false);
        Intro.SetActive(true);
        Controls = GetComponentInParent<scrPlayerMovement>();
    }

    public void HandAskQuestion()
    {
        HandGoodbye.SetActive(false);
        HandQuestion.SetActive(true);
    }

    public void HandSaysGoodbye()
    {
        HandQuestion.SetActive(false);
        HandGoodbye.SetActive(true);
    }

    public void ExitButton()
    {
        Application.Quit();
    }

    public void EndConvoButton()
    {
        HandQuestion.SetActive(false);
        HandGoodbye.SetActive(false);
        Intro.SetActive(false);
        // Hands control back, which also locks and hides the cursor.
        Controls.PlayerMoveState(true);
    }
    
}

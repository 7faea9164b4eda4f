using UnityEngine;

public class scrHandBehavior : MonoBehaviour
{
    private Animator handDisplay;
    private GameObject player;
    private scrPlayerMovement scrControls;
    private Vector3 lookLocation;
    private GameObject dialougeBox;

    // Start is called before the first frame update
    void Start()
    {
        handDisplay = GetComponent<Animator>();
        player = GameObject.FindGameObjectWithTag("Player");
        if(player != null)
        {
            // Uses the same TxtHandQuestion object that scrDialogueControl manages, found under
            // the player's RoomControl/Canvas.
            scrControls = player.GetComponent<scrPlayerMovement>();

            //Now get the dialouge box
            dialougeBox = player.transform.Find("RoomControl").Find("Canvas").Find("TxtHandQuestion").gameObject;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the hand's own height, so it turns only around the vertical axis to face the
        // player.
        lookLocation = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
        transform.LookAt(lookLocation, Vector3.up);
    }

    private void OnTriggerEnter(Collider other)
    {
        //Here is where you will start displaying the hand dialouge
        //The hand and the items most likely are children of the offroom, meaning they should not appear outside of it!
        //Turn active here

        dialougeBox.SetActive(true);
        // Freeing the cursor lets the player click the dialogue buttons.
        scrControls.PlayerMoveState(false);
        // Aims the camera one unit above the hand's pivot.
        scrControls.PlayerLooksAt(new Vector3(transform.position.x, transform.position.y + 1, transform.position.z));

        handDisplay.SetBool("isTalking", true);
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving the trigger restores movement. The question text is not hidden here;
        // EndConvoButton does that.
        scrControls.PlayerMoveState(true);
        handDisplay.SetBool("isTalking", false);
    }
}

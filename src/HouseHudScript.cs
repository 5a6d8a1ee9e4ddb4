/*
 * Runs the at-home conversation that hands out a task. A trigger calls StartWifeConversation, and
 * the Next and Reject buttons step a dialogue counter. On close, an accepted task is written into
 * Constants with a time limit. UserPrefs.RoundRobin picks which of five tasks, texts and portraits
 * appear, and it advances after every conversation. Closing fades out, swaps idle family members
 * for following ones according to the task, then respawns the player and fades in. On first
 * arrival the exit and the Reject button stay hidden until the round-0 task is accepted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HouseHudScript : MonoBehaviour {
    public GameObject Player;
    public GameObject PlayerSpawnPosition;
    public GameObject PlayerSpawnPosition2;
    public bool IsTriggered;
    public Image PlayerDialogueOn;
    public Image PlayerDialogueOff;
    public Text DialogueText;
    public Image DialogueOverlay;
    public Dialogues dialogues;
    public GameObject PlayerController;
    public GameObject ExitTrigger;
    /// <summary>
    /// Dialogue step: 1 after the opening line and 2 once the player has replied. At 2 or more, the
    /// next press closes the conversation.
    /// </summary>
    private int CurrentDialogue;
    private System.Random random;
    private int randomWifeDialogue;
    public GameObject Wife1Pointer;
    public GameObject Wife2Pointer;
    public GameObject DaughterPointer;
    public Button RejectButton;
    /// <summary>
    /// Set by Accept and cleared by Reject. On close it decides whether a task is assigned and how
    /// the player is placed.
    /// </summary>
    private bool JobAccepted;
    public Text CoinsText;
    public HouseTriggerHandler housetriggerhandler;
    public GameObject WifeGuide;

    [Header("Interaction With Wife")]
    public GameObject Wife;
    public GameObject TalkingPlayer;
    public Image WifeDialogueOn;
    public Image WifeDialogueOff;
    private Animator TalkingPlayerAnimator;
    private Animator WifeAnimator;
    public Camera WifeTalkCamera;
    public Button DialogueNextButton;

    public GameObject OutsideGuide;

    public GameObject FollowingWife;

    [Header("Interaction With Daughter")]
    public GameObject Daughter1;
    public GameObject Boy1;
    public GameObject Daughter2;
    public GameObject Boy2;
    public Image DaughterDialogueOn;
    public Image DaughterDialogueOff;
    private Animator DaughterAnimator;
    public Camera DaughterTalkCamera;
    public Button DaughterDialogueNextButton;
    public GameObject FollowingDaughter;
    public GameObject FollowingBoy;
    public Button RejectButton2;

    [Header("Other house Jobs")]
    public GameObject TalkingPlayer2;
    public GameObject Wife2;
    public GameObject TalkingWife;
    private Animator TalkingPlayer2Animator;
    private Animator TalkingWifeAnimator;
    public Camera WifeTalkCamera2;
    public Button Dialogue2NextButton;
    public GameObject[] SchoolBags;


	void Start()
	{
        // Until the first arrival is complete, the exit stays closed and a guide points to the
        // wife.
        if(!UserPrefs.arrivalShown)
        {
            ExitTrigger.SetActive(false);
            WifeGuide.SetActive(true);
        }
        housetriggerhandler.SetWife(true);
        CoinsText.text = "$ " + UserPrefs.totalCoins;
		random = new System.Random();
		CurrentDialogue = 0;
		housetriggerhandler.SetTriggers(true);
		DaughterAnimator = Daughter1.GetComponent<Animator>();
	}
	void Update()
	{

	}

	private void RePositionPlayer()
	{
		// Declined: the house triggers come back so a conversation can start again. Accepted: the
		// triggers stay off and the outside guide is shown.
		if (!JobAccepted)
		{
			housetriggerhandler.SetTriggers(true);
			Player.transform.position = PlayerSpawnPosition.transform.position;
			Player.transform.rotation = PlayerSpawnPosition.transform.rotation;
		}
		else
		{
			housetriggerhandler.SetTriggers(false);
			OutsideGuide.SetActive(true);

			Player.transform.rotation = PlayerSpawnPosition.transform.rotation;
			Player.transform.rotation = PlayerSpawnPosition2.transform.rotation;
		}
		// Undoes the fade-out started in SetPlayerPosition.
		FadeInFadeOut.instance.FadeIn();

		IsTriggered = false;
		housetriggerhandler.resetTrigger();
        PlayerController.SetActive(true);
        Player.transform.position = PlayerSpawnPosition.transform.position;

	}

	public void StartWifeConversation()
	{
        WifeGuide.SetActive(false);
		housetriggerhandler.SetTriggers(false);
		Player.SetActive(false);
		housetriggerhandler.SetTalkingPlayer(true);
		housetriggerhandler.SetCameras(true);
		FadeInFadeOut.instance.FadeIn();
		PlayerController.SetActive(false);
		DialogueOverlay.gameObject.SetActive(true);
		DialogueText.gameObject.SetActive(true);
		PlayerDialogueOff.gameObject.SetActive(true);
		// Round 2 is voiced by the daughter, so her portrait is lit instead of the wife's.
		if (UserPrefs.RoundRobin == 2)
			DaughterDialogueOn.gameObject.SetActive(true);
		else
			WifeDialogueOn.gameObject.SetActive(true);
		DialogueNextButton.GetComponentInChildren<Text>(true).text = "Accept";
		// Reject is offered only after the first arrival, so the first conversation can only be
		// accepted.
		RejectButton.gameObject.SetActive(UserPrefs.arrivalShown);
		DialogueNextButton.gameObject.SetActive(true);
		housetriggerhandler.SetWifeAnimator(true);
		housetriggerhandler.SetPlayerAnimator(false);
		// Opening lines are indexed by RoundRobin (0 to 4), so this text array and the reply and
		// hint arrays below need five entries each.
		DialogueText.text = ConstantTexts.Home_TaskAssign[UserPrefs.RoundRobin];
        // Step goes from 0 to 1, so the next press takes the accept branch.
        CurrentDialogue++;
      
	}

	public void OnClickDialogueNextButton()
	{
		SoundManager.Instance.PlayTickSound();
		// Accept trace: step 1 is odd, so the player's accept reply shows and the step becomes 2.
		// Two seconds later, LastDialogueWait calls back here with step 2, which closes the
		// conversation.
		if (CurrentDialogue < 2)
		{
			if (CurrentDialogue % 2 == 1)
			{
				housetriggerhandler.SetPlayerAnimator(true);
				housetriggerhandler.SetWifeAnimator(false);
				PlayerDialogueOff.gameObject.SetActive(false);
				if (UserPrefs.RoundRobin == 2)
				{
					DaughterDialogueOn.gameObject.SetActive(false);
					DaughterDialogueOff.gameObject.SetActive(true);

				}
				else
				{
					WifeDialogueOn.gameObject.SetActive(false);
					WifeDialogueOff.gameObject.SetActive(true);
				}
				PlayerDialogueOn.gameObject.SetActive(true);
				RejectButton.gameObject.SetActive(false);
				DialogueNextButton.GetComponentInChildren<Text>().text = "Next";
				DialogueNextButton.gameObject.SetActive(false);
				JobAccepted = true;
                DialogueText.text = ConstantTexts.Home_PlayerAcceptReply[UserPrefs.RoundRobin];

                CurrentDialogue++;
				StartCoroutine(LastDialogueWait());
			}
			else
			{
				// Step 0 shows a wife line from dialogues and offers Accept and Reject again.
				housetriggerhandler.SetWifeAnimator(true);
				housetriggerhandler.SetPlayerAnimator(false);
				PlayerDialogueOff.gameObject.SetActive(true);
				if (UserPrefs.RoundRobin == 2)
				{
					DaughterDialogueOn.gameObject.SetActive(true);
					DaughterDialogueOff.gameObject.SetActive(false);
				}
				else
				{
					WifeDialogueOn.gameObject.SetActive(true);
					WifeDialogueOff.gameObject.SetActive(false);
				}
				PlayerDialogueOn.gameObject.SetActive(false);
				DialogueNextButton.GetComponentInChildren<Text>().text = "Accept";
				RejectButton.gameObject.SetActive(true);
				DialogueText.text = dialogues.WifeDialogues[CurrentDialogue];

				CurrentDialogue++;

			}
		}
		else
		{
			// Closing hides every dialogue element and resets the step counter for the next
			// conversation.
			housetriggerhandler.SetWifeAnimator(false);
			housetriggerhandler.SetPlayerAnimator(false);
			PlayerDialogueOn.gameObject.SetActive(false);
			WifeDialogueOff.gameObject.SetActive(false);
			DaughterDialogueOff.gameObject.SetActive(false);
			DialogueOverlay.gameObject.SetActive(false);
			DialogueNextButton.gameObject.SetActive(false);
			DialogueText.gameObject.SetActive(false);
			CurrentDialogue = 0;
			// Only an accepted job writes a task. The limit, measured against Time.time, is 300 s
			// for rounds 0 and 2 and 600 s for rounds 1, 3 and 4.
			if (JobAccepted)
			{
                if(UserPrefs.RoundRobin == 3)
                {
                    Constants.currentTask = TaskName.Home_GroceryStore; 
                    GTTInfoManager.instance.ActivateInfo(InfoState.Top, ConstantTexts.Home_Hints_OnTaskAssign[UserPrefs.RoundRobin]);
                    Constants.endTimeForActiveTask = Time.time + 600f;
                    Constants.isTaskAssigned = true;
                   
                }
                else if(UserPrefs.RoundRobin == 1)
                {
                    Constants.currentTask = TaskName.Home_WifeToDanceClub;
                    GTTInfoManager.instance.ActivateInfo(InfoState.Top, ConstantTexts.Home_Hints_OnTaskAssign[UserPrefs.RoundRobin]);
                    Constants.endTimeForActiveTask = Time.time + 600f;
                    Constants.isTaskAssigned = true;

                }
                else if (UserPrefs.RoundRobin == 0)
                {
                    // Accepting round 0 on first arrival opens the exit and saves the flag, so
                    // Start will not block the exit again.
                    if (!UserPrefs.arrivalShown)
                    {
                        ExitTrigger.SetActive(true);
                        UserPrefs.arrivalShown = true;
                        UserPrefs.Save();
                    }
                    Constants.currentTask = TaskName.Home_WifeToWork;
                    GTTInfoManager.instance.ActivateInfo(InfoState.Top, ConstantTexts.Home_Hints_OnTaskAssign[UserPrefs.RoundRobin]);
                    Constants.endTimeForActiveTask = Time.time + 300f;
                    Constants.isTaskAssigned = true;

                }
                else if (UserPrefs.RoundRobin == 4)
                {
                    Constants.currentTask = TaskName.Home_FamilyToRestaurant;
                    GTTInfoManager.instance.ActivateInfo(InfoState.Top, ConstantTexts.Home_Hints_OnTaskAssign[UserPrefs.RoundRobin]);
                    Constants.endTimeForActiveTask = Time.time + 600f;
                    Constants.isTaskAssigned = true;

                }
                else if (UserPrefs.RoundRobin == 2)
                {
                    Constants.currentTask = TaskName.Home_KidsToSchool;
                    GTTInfoManager.instance.ActivateInfo(InfoState.Top, ConstantTexts.Home_Hints_OnTaskAssign[UserPrefs.RoundRobin]);
                    Constants.endTimeForActiveTask = Time.time + 300f;
                    Constants.isTaskAssigned = true;
                }
				GTTSceneManager.instance.ActivityStart();
				// Analytics events are logged only on level 1, one per round.
				if (UserPrefs.currentLevel == 1) {
					if (UserPrefs.RoundRobin == 1)
						GAManager.Instance.LogDesignEvent("Accept:TaskAssign" + TaskName.Home_WifeToDanceClub);
					else if (UserPrefs.RoundRobin == 0)
						GAManager.Instance.LogDesignEvent("Accept:TaskAssign" + TaskName.Home_WifeToWork);
					else if (UserPrefs.RoundRobin == 4)
						GAManager.Instance.LogDesignEvent("Accept:TaskAssign" + TaskName.Home_FamilyToRestaurant);
					else if (UserPrefs.RoundRobin == 3)
						GAManager.Instance.LogDesignEvent("Accept:TaskAssign" + TaskName.Home_GroceryStore);
					else if (UserPrefs.RoundRobin == 2)
						GAManager.Instance.LogDesignEvent("Accept:TaskAssign" + TaskName.Home_KidsToSchool);
				}
			}
			// Advances even after a reject and wraps from 4 to 0, so the next conversation offers
			// the next task.
			UserPrefs.RoundRobin = (UserPrefs.RoundRobin + 1) % 5;
			UserPrefs.Save();

			StartCoroutine(SetPlayerPosition());
		}
	}

	IEnumerator LastDialogueWait()
	{
		// Keeps the player's reply on screen for two seconds before the automatic close.
		yield return new WaitForSeconds(2.0f);
		OnClickDialogueNextButton();
	}

	IEnumerator SetPlayerPosition()
	{
		FadeInFadeOut.instance.FadeOut();
		yield return new WaitForSeconds(2.0f);
		// Family swaps follow the task stored in Constants.currentTask.
		SetCharacters(Constants.currentTask);
		housetriggerhandler.SetTalkingPlayer(false);
		housetriggerhandler.SetCameras(false);
		Player.SetActive(true);
		RePositionPlayer();

	}

	/// <summary>
	/// Hides the idle family members and shows their following versions for the task. The grocery
	/// task, or any value without a case, changes nothing. SchoolBags needs at least two entries.
	/// </summary>
	public void SetCharacters(TaskName activity)
	{
		switch (activity)
		{
			case TaskName.Home_FamilyToRestaurant:
				housetriggerhandler.SetWife(false);
				housetriggerhandler.SetKids(false);
				Boy1.SetActive(false);
				Daughter1.SetActive(false);
				Boy2.SetActive(false);
				Daughter2.SetActive(false);
				FollowingWife.SetActive(true);
				FollowingDaughter.SetActive(true);
				FollowingBoy.SetActive(true);
                // Bags are hidden for the restaurant trip and shown for the school run.
                for (int i = 0; i < 2; i++)
                    SchoolBags[i].SetActive(false);
                break;
			case TaskName.Home_KidsToSchool:
				Daughter1.SetActive(false);
				housetriggerhandler.SetKids(false);
				Boy1.SetActive(false);
				Boy2.SetActive(false);
				Daughter2.SetActive(false);
                for (int i = 0; i < 2; i++)
                    SchoolBags[i].SetActive(true);
                FollowingDaughter.SetActive(true);
				FollowingBoy.SetActive(true);
				break;
			case TaskName.Home_WifeToDanceClub:
				housetriggerhandler.SetWife(false);
				FollowingWife.SetActive(true);
				break;
			case TaskName.Home_WifeToWork:
				housetriggerhandler.SetWife(false);
				FollowingWife.SetActive(true);
				break;
		}

	}

	/// <summary>
	/// Reject trace: the step goes from 1 to 2 here, so the delayed call to
	/// OnClickDialogueNextButton closes at once with JobAccepted false. No task is assigned, but
	/// RoundRobin still advances.
	/// </summary>
	public void OnClickWifeRejectButton()
	{
		if (UserPrefs.currentLevel == 1)
        {
            if (UserPrefs.RoundRobin == 1)
                GAManager.Instance.LogDesignEvent("DeclineButtonPress:Task" + TaskName.Home_WifeToDanceClub);
            else if (UserPrefs.RoundRobin == 0)
                GAManager.Instance.LogDesignEvent("DeclineButtonPress:Task" + TaskName.Home_WifeToWork);
            else if (UserPrefs.RoundRobin == 4)
                GAManager.Instance.LogDesignEvent("DeclineButtonPress:Task" + TaskName.Home_FamilyToRestaurant);
            else if (UserPrefs.RoundRobin == 3)
                GAManager.Instance.LogDesignEvent("DeclineButtonPress:Task" + TaskName.Home_GroceryStore);
            else if (UserPrefs.RoundRobin == 2)
                GAManager.Instance.LogDesignEvent("DeclineButtonPress:Task" + TaskName.Home_KidsToSchool);
        }
		SoundManager.Instance.PlayTickSound();
		DialogueNextButton.GetComponentInChildren<Text>().text = "Next";
        Dialogue2NextButton.GetComponentInChildren<Text>().text = "Next";
        housetriggerhandler.SetPlayerAnimator(true);
		housetriggerhandler.SetWifeAnimator(false);
		PlayerDialogueOff.gameObject.SetActive(false);
		if (UserPrefs.RoundRobin == 2)
		{
			DaughterDialogueOn.gameObject.SetActive(false);
			DaughterDialogueOff.gameObject.SetActive(true);
		}
		else
		{
			WifeDialogueOn.gameObject.SetActive(false);
			WifeDialogueOff.gameObject.SetActive(true);
		}
		PlayerDialogueOn.gameObject.SetActive(true);
		RejectButton.gameObject.SetActive(false);
		DialogueText.text = ConstantTexts.Home_PlayerRejectReply[UserPrefs.RoundRobin];

		JobAccepted = false;
		CurrentDialogue++;
		DialogueNextButton.gameObject.SetActive(false);
		StartCoroutine(LastDialogueWait());
	}
}

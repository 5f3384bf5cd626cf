/*
 * Runs one step of a step chain in which a friend is picked. While CatFriend is unset, InitStep
 * registers this object's tutorial and raises EnableFriends. Once CatFriend is set, InitStep
 * activates that friend and registers the friend's tutorial instead.
 */
using System;
using UnityEngine;
using Zenject;

public class AllFriendsController : StepChainController, ITutorialItem
{
    [Inject] private VoiceController _voiceController;
    [Inject] private TutorialController _tutorialController;

    [SerializeField] private BubbleController _bubble;

    private OneCatFriendController _catFriend;
    private tk2dSprite _selfSprite;
    private string _selfSound;

    public event Action EnableFriends;
    public event Action DisableFriends;

    public OneCatFriendController CatFriend
    {
        get
        {
            return _catFriend;
        }
        set
        {
            _catFriend = value;
            // Assigning any value, null included, unregisters this tutorial and raises
            // DisableFriends.
            DisableColliders();
        }
    }
    public tk2dSprite SelfSprite
    {
        get
        {
            return _selfSprite;
        }
        set
        {
            _selfSprite = value;
        }
    }
    public string SelfSound
    {
        get
        {
            return _selfSound;
        }
        set
        {
            _selfSound = value;
        }
    }

    public override void InitStep()
    {
        if (CatFriend == null)
        {
            RegisterTutorial();
            EnableColliders();
        }
        else
        {
            FriendActive();
            CatFriend.RegisterTutorial();
        }
    }
    public void HideBubble()
    {
        _bubble.HideBubble();
    }
    public void FriendActive()
    {
        // Turns the chosen friend's collider back on, starts its delayed arm move and hand-wheel
        // move, and shows SelfSprite in the bubble.
        CatFriend.GetComponent<Collider>().enabled = true;
        CatFriend.GetComponent<OneCatFriendController>().DelayedArmMove();
        CatFriend.ToHandWheel();
        _bubble.ShowBubble(_selfSprite);
    }
    public void EnableColliders()
    {
        EnableFriends();
    }
    public void DisableColliders()
    {
        UnregisterTutorial();
        DisableFriends();
    }
    private void RegisterTutorial()
    {
        _tutorialController.RegisterTutorial(this);
    }
    private void UnregisterTutorial()
    {
        _tutorialController.UnregisterTutorial(this);
    }
    public void ShowTutorial()
    {
        if (!_tutorialController.TutorActive)
            return;

        // If PlayVoice returns false, the voice did not start and this retries after 3 s. If it
        // plays, its callback runs ShowTutorial again 7 s later. The loop ends when TutorActive is
        // false or when HideTutorial's CancelInvoke clears a pending call.
        if (!_voiceController.PlayVoice("v_t_catChoose", 5, () => Invoke("ShowTutorial", 7f)))
            Invoke("ShowTutorial", 3f);
       
    }
    public void HideTutorial()
    {
        CancelInvoke();
    }
}

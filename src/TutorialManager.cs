using System.Collections.Generic;
using GalneLor.Patterns;
using UnityEngine;
using UnityEngine.UI;

namespace DialogueSystem
{
/// <summary>
/// Queues the tutorial events that the game broadcasts and shows each one's tutorial, once per saved
/// game, while tutorials are on.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
    [SerializeField]
    private GameObject _tutorialPanel;
    [SerializeField]
    private Text _title;
    [SerializeField]
    private Text _body;
    [SerializeField]
    private Button _closeButton;

    private readonly Queue<string> _pendingEvents = new Queue<string>();

    void Awake()
    {
        NotificationCenter.AddListener<string>("TUTORIAL_EVENT", OnTutorialEvent);
        _closeButton.onClick.AddListener(OnCloseClicked);
    }

    private void OnTutorialEvent(string eventName)
    {
        _pendingEvents.Enqueue(eventName);
    }

    /// <summary>
    /// While no tutorial is showing, takes the next event and shows its tutorial if it is due.
    /// Returns the event shown, or null.
    /// </summary>
    public string TryProcessTutorial()
    {
        if (_tutorialPanel.activeSelf || _pendingEvents.Count == 0)
        {
            return null;
        }

        string eventName = _pendingEvents.Dequeue();
        TutorialData tutorial = GameData<TutorialDB, TutorialData>.Load("TutorialDB").GetTutorialByEvent(eventName);
        if (!Blackboard.Instance.GetTutorialState() || GameManager.Instance.HasShownTutorial(eventName) || tutorial == null)
        {
            return null;
        }

        _title.text = tutorial.title;
        _body.text = tutorial.body;
        _tutorialPanel.SetActive(true);
        return eventName;
    }

    private void OnCloseClicked()
    {
        _tutorialPanel.SetActive(false);
    }
}
}

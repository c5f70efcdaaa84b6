/*
 * Base class for player events. It caches the game's player in Start and leaves EventStart,
 * EventUpDate, EventFinish and Reset empty for subclasses to override.
 */
using UnityEngine;

public class PlayerEventController : MonoBehaviour
{
    protected PlayerCharacter m_Player;

    // Use this for initialization
    void Start()
    {
        m_Player = GameManager.Instance.Player;

    }

    public virtual void EventStart()
    {

    }

    public virtual void EventUpDate()
    {

    }

    public virtual void EventFinish()
    {

    }

    public virtual void Reset()
    {

    }
}

/*
 * Receives animation events from the model. StoneThrowAnimationEvent calls the player directly,
 * while SendEvent forwards to the assigned handler and does nothing if none is set.
 */
using UnityEngine;

public class SendEventController : MonoBehaviour
{
    public enum EventType
    {
        ThrowStone,       //! 石を投げるタイミング
    };

    //アニメイベント通知ハンドラの型
    public delegate void SendAnimeEvent(float para);
    public SendAnimeEvent H_SendAnimeEventHandller = null;

    public void StoneThrowAnimationEvent(float para)
    {
        GameManager.Instance.Player.ReceiveAnimationEvent(para);
    }

    public void SendEvent(float para)
    {
        if (H_SendAnimeEventHandller != null)
        {
            H_SendAnimeEventHandller(para);
        }
    }
}

/*
 * Turns its object about the vertical axis as the follow camera turns, scaled by m_RotateSpeed.
 * OnEnable starts from a random yaw combined with the player's rotation, and Update applies the
 * camera's yaw change since the previous frame.
 */
using UnityEngine;

public class RotateBehaviour : MonoBehaviour
{
    [SerializeField]
    protected float m_RotateSpeed = 0.8f;
    
    private float m_lastAng;

    protected void OnEnable()
    {
        transform.localRotation = Quaternion.AngleAxis((float)GameManager.Random.Next(0, 360), Vector3.up);

        if (GameManager.Instance == null || GameManager.Instance.Player == null)
        {
            return;
        }

        Quaternion quat = GameManager.Instance.Player.transform.rotation;
        transform.rotation *= quat;
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        float ang = GameManager.Instance.FollowCamera.transform.eulerAngles.y;
        float sa = 0.0f;
        // DeltaAngle takes the short way across the wrap: from 10 to 350 it gives -20, not 340.
        if (m_lastAng < ang)
        {
            sa = Mathf.DeltaAngle(m_lastAng, ang);
        }
        else
        {
            sa = ang - m_lastAng;
        }
        Quaternion quat = Quaternion.Euler(new Vector3(0f, sa * m_RotateSpeed, 0f));
        transform.rotation *= quat;
        m_lastAng = ang;
    }
}

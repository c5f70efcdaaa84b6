/*
 * Base class with empty virtual hooks that stone generators override; SnagManager.Awake assigns
 * itself to each through the SnagManager property.
 */
using UnityEngine;

public class SnagGenerator : MonoBehaviour
{
    private SnagManager m_SnagManager;
    public SnagManager SnagManager{ get{ return m_SnagManager; } set{ m_SnagManager = value; } }

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	// Update is called once per frame
	protected virtual void Update ()
	{
	}

    public virtual void Setup()
    {
    }

	public virtual void Reset()
	{
	}
}

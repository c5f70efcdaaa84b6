/*
 * Pickup that hides itself on Reset. When collected it always reports type B at its position, and
 * it notifies the game manager's player rather than the player argument.
 */
using UnityEngine;



public class BatchyIconController : StageItem
{
    private BatchyIconManager m_BatchyIconManager;

	void Start ()
    {
	}
	
	// Update is called once per frame
	protected override void Update ()
    {
        base.Update();
	}

    public void Reset()
    {
        gameObject.SetActive(false);
    }

    // アイテム取得時の処理
    public override void GetItem(PlayerCharacter player)
    {
        GameManager.Instance.BatchyIconAction(BatchyChager.Type.B, gameObject.transform.position);
        GameManager.Instance.Player.GetBatchyIcon(this);
    }

}

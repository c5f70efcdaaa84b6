/*
 * Derives a play count and tutorial stage from the PlayCounter and PlayMode held by GameData.
 * While a tutorial mode is active, PlayCounter reports a fixed count for that stage instead of the
 * stored one, and a LockPlayCounter value can force any mode's count. UnlockTutorial advances the
 * tutorials one step at a time until NormalPlay, where UpdatePlayCount starts counting plays.
 */
using UnityEngine;

public class PlayCounterManager {

	private const string ST_PLAY_COUNTER = "PlayCounter";
	private const string ST_PLAY_MODE = "PlayMode";

	public enum PlayMode
	{
		Tutorial1 = 0,	// 【試して】ボタン
		Tutorial2,		// ステージ上にあるものにいつでも飛べる
		Tutorial3,		// ばなぱらにストレスを加えることができる
		Tutorial4,		// 目的地を変更できる隠し演出とギャラリーの探すコメントの強化
		Tutorial5,		// スコアの説明追加スロットEXTRA説明強化
		Tutorial6	,	// 名前欄が無くなったいつでもリトライ報酬制度追加
		Tutorial7,		// 最高記録更新の隠し演出、ギャラリーのハードモードの強化
		Tutorial8,		// すべて強化、おまけはスロット説明とトロフィーの説明強化
		NormalPlay,		// 通常プレイ
	};

	private int	m_iLockPlayCounter = 0;

	public PlayCounterManager ()
	{
		// -1 means no lock; any other value is read as a PlayMode.
		m_iLockPlayCounter = -1;
	}

	public int PlayCounter
	{
		get {
			PlayMode mod = GameData.Instance.Data ().PlayMode;
			if (m_iLockPlayCounter != -1) {
				mod = (PlayMode)(m_iLockPlayCounter);		
			}

			// Tutorial5 to Tutorial7 share count 4. For example, a lock of 2 reads as Tutorial3
			// and gives 2, while NormalPlay uses the stored counter.
			if (mod == PlayMode.Tutorial1)
				return 0;

			if (mod == PlayMode.Tutorial2)
				return 1;

			if (mod == PlayMode.Tutorial3)
				return 2;

			if (mod == PlayMode.Tutorial4)
				return 3;

			if (mod == PlayMode.Tutorial5)
				return 4;

			if (mod == PlayMode.Tutorial6)
				return 4;
					
			if (mod == PlayMode.Tutorial7)
				return 4;

			if (mod == PlayMode.Tutorial8)
				return 5;
			
			return GameData.Instance.Data ().PlayCounter;
		}
		set {
			// Writes the stored counter even while a tutorial mode or lock hides it.
			GameData.Instance.Data ().PlayCounter = value;
		}
	}

	public PlayMode Mode
	{
		get {
			return GameData.Instance.Data ().PlayMode;
		}
	}

	public int	LockPlayCounter
	{
		get {
			return m_iLockPlayCounter;
		}
		set {
			m_iLockPlayCounter = value;
		}
	}

	public void UpdatePlayCount ()
	{

		// Counting happens only when unlocked and in NormalPlay, and it stops at 99999.
		if (m_iLockPlayCounter == -1) {
			if (GameData.Instance.Data ().PlayMode == PlayMode.NormalPlay ) {
				// 上がり続けないように
				if( GameData.Instance.Data ().PlayCounter < 99999 ) {
					GameData.Instance.Data ().PlayCounter++;
				}
			}
		}
	}

	// 1オリジンにしたプレイ回数
	public int ActivePlayCount ()
	{
		return PlayCounter + 1;
	}

	public void Reset ()
	{
		GameData.Instance.Data ().PlayCounter = 0;
		GameData.Instance.Data ().PlayMode = PlayMode.Tutorial1;
	}

	public  void SetNormalMode ()
	{
		if (GameData.Instance.Data ().PlayMode != PlayMode.NormalPlay) {
			// チュートリアルをスキップするとスロットが表示される仕組み
			GameData.Instance.Data ().PlayCounter = 5;
			GameData.Instance.Data ().PlayMode =  PlayMode.NormalPlay;
		}
	}

	public void SetUp ()
	{
	}

	public void Save ()
	{
	}

	public void UnlockTutorial (PlayMode mode)
	{
		if (GameData.Instance.Data ().PlayMode != PlayMode.NormalPlay) {
			// Advances only when mode is the current stage and nothing is locked, so repeated or
			// out-of-order calls do nothing. Reaching NormalPlay sets the count to 5, as
			// SetNormalMode does.
			if (GameData.Instance.Data ().PlayMode == mode && m_iLockPlayCounter == -1) {
				if ((int)GameData.Instance.Data ().PlayMode < (int)PlayMode.NormalPlay) {
					GameData.Instance.Data ().PlayMode = (PlayMode)((int)GameData.Instance.Data ().PlayMode + 1);
					if (GameData.Instance.Data ().PlayMode == PlayMode.NormalPlay) {
						// チュートリアルをスキップするとスロットが表示される仕組み
						GameData.Instance.Data ().PlayCounter = 5;
					}
				} else {
					// チュートリアルをスキップするとスロットが表示される仕組み
					GameData.Instance.Data ().PlayCounter = 5;					
					GameData.Instance.Data ().PlayMode = PlayMode.NormalPlay;
				}
			}
		}
	}
}

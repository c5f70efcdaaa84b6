// シーン間の受け渡し
public class SaveData {
	/// <summary>
	/// Fields stay 0 and null until a scene sets them.
	/// </summary>
	public int Id;		// プレイヤー ID
	public string Name;	// プレイヤー 名
}

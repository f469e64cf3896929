/// <summary>
/// Application-wide player options that outlive a scene.
/// </summary>
public class ApplicationModel {
	public static ApplicationModel player = new ApplicationModel();

	/// <summary>
	/// 0 resets the saved tutorial progress ("tutArray") on every start.
	/// </summary>
	public int saveTutorials;
	public bool roarUnlocked;
}

/// <summary>
/// Holds no data yet; GameUiController only keeps a reference to it.
/// </summary>
[System.Serializable]
public class FishData {
}

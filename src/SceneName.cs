/// <summary>
/// Scene names; each member's text is the scene loaded.
/// </summary>
public enum SceneName { main }

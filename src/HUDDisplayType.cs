/// <summary>
/// Grocery HUD steps in order, with none for no step.
/// </summary>
public enum HUDDisplayType { none, AddToCart, GetToCounter, GetBilled }

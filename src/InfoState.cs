/// <summary>
/// Places a message can show; Top is the only one.
/// </summary>
public enum InfoState { Top }

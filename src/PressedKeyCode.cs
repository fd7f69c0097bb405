/// <summary>
/// Names for eight movement and speed key states, numbered zero through seven.
/// </summary>
public enum PressedKeyCode
{
	SpeedUpPressed = 0,
	SpeedDownPressed = 1,
	ForwardPressed = 2,
	BackPressed = 3,
	LeftPressed = 4,
	RightPressed = 5,
	TurnLeftPressed = 6,
	TurnRightPressed = 7,
}

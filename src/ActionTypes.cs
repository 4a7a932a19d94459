/// <summary>
/// The player's actions, in warrior_animation's order. Each name is the PlayerDirector method that
/// ManageAction calls by message.
/// </summary>
public enum ActionTypes{
	Idle,
	Move,
	Attack,
	Talk,
	PickUp,
	Die,
	Hit
}

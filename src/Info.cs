/// <summary>
/// Why a popup opens. MOVES comes first: GameOverReason 0 is "out of moves".
/// </summary>
public enum Info {
	MOVES,
	OUTOFMOVES,
	LOST,
	FATAL,
	CONGRATULATIONS,
	BREAKBRICK,
	ALL_BRICKS_DESTROYED,
	TUTORIAL
}

/*
 * Singleton keeping a game state that starts as GAMEPLAY; ChangeState overloads play a sound
 * through SoundManager, set the state, or do both in that order.
 */
using UnityEngine;

public class GameManager : SingeltonBase<GameManager> {
	public enum SoundState { PICKaTHING, BUTTONCLICKSOUND, LEVELFAILSOUND }
	public enum GameState { GAMEPLAY, PAUSED, CRASHED, LEVELOUTOFTIME }

	GameState gameState = GameState.GAMEPLAY;

	public GameState GetCurrentGameState() {
		return gameState;
	}

	public void ChangeState(SoundState sound) {
		SoundManager.Instance.PlaySound(sound);
	}

	public void ChangeState(GameState state) {
		gameState = state;
	}

	public void ChangeState(SoundState sound, GameState state) {
		ChangeState(sound);
		ChangeState(state);
	}

	/// <summary>
	/// Saves every UserPrefs field at once, not only the coins.
	/// </summary>
	public void AddCoins(int coins) {
		UserPrefs.totalCoins += coins;
		UserPrefs.Save();
	}
}

/*
 * Counts game time in the static gameTime while the timer is running and the HUD isn't paused. The
 * static methods go through the instance set in Awake, so a Timer must be awake in the scene
 * before they are called.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	public static float gameTime;

	public static Timer instance;

	private bool bIsGameRunning;

	//  Awake()
	void Awake()
	{
		instance = this;
	}

	// Update()
	void Update()
	{
		if(bIsGameRunning && !HUDController.bIsPaused)
			gameTime += Time.deltaTime;
	}

	// Método inicializador.
	public static void startTimer(){
		instance.bIsGameRunning = true;
	}

    // Método finalizador.
    public static void stopTimer(){
		instance.bIsGameRunning = false;
	}

	// Método reinicializador.
    public static void resetTimer(){
		// Only clears the count; a timer that is still running keeps adding from zero.
		gameTime = 0;
	}
}

using System.Collections.Generic;
using UnityEngine;

// A timer of one or more phases, run by its owner's Update() once a frame
public class Timer
{
	public List<float> Phases = new List<float>();
	public float ElapsedTime = 0.0f;	// time inside the current phase

	private int currentPhase = 0;
	private bool finished = false;

	public Timer(float firstPhaseLength)
	{
		Phases.Add(firstPhaseLength);
	}

	public int CurrentPhase
	{
		get { return currentPhase; }
	}

	public bool Finished
	{
		get { return finished; }
	}

	public void AddPhase(float phaseLength)
	{
		Phases.Add(phaseLength);
	}

	public void Start()
	{
		currentPhase = 0;
		ElapsedTime = 0.0f;
		finished = false;
	}

	// Moves on at most one phase a frame, so that every phase is seen; the last phase stays current once finished
	public void Update()
	{
		if (finished)
		{
			return;
		}

		ElapsedTime += Time.deltaTime;

		if (ElapsedTime >= Phases[currentPhase])
		{
			if (currentPhase < Phases.Count - 1)
			{
				ElapsedTime -= Phases[currentPhase];
				currentPhase++;
			}
			else
			{
				ElapsedTime = Phases[currentPhase];
				finished = true;
			}
		}
	}

	// Jump to the start of the next phase now
	public void NextPhase()
	{
		currentPhase++;
		ElapsedTime = 0.0f;
	}

	public float GetCurrentPhaseLength()
	{
		return Phases[currentPhase];
	}

	// 0..1 of the current phase
	public float GetPercentage()
	{
		if (Phases[currentPhase] <= 0.0f)
		{
			return 1.0f;
		}

		return Mathf.Clamp01(ElapsedTime / Phases[currentPhase]);
	}

	public float GetPercentageInv()
	{
		return 1.0f - GetPercentage();
	}
}

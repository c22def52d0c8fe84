/*
 * The old finish screen. FinishTrigger asks it to move the collected key parts into view, but no
 * such screen exists any more (FinishTrigger never finds one), so there is nothing to move.
 */
using UnityEngine;

public class FinishScreen : MonoBehaviour
{
	public void MoveActiveParts()
	{
	}
}

/*
 * Execute sets the key part's BebrasWakeUp active and calls WakeUp, and sets the boards' destruct
 * animation bool. When a wake-up trigger is assigned, it points the key part's InventoryItem
 * pickup at that trigger with the Execute command.
 */
using UnityEngine;

public class Action_PelkeFloor : BaseAction 
{
    public GameObject   keyPart;
	public GameObject	boards;
	protected Animator	boardsAnimator;
	public GameObject	wall;
	public GameObject	wakeUpTrigger;
	
	void Start() 
	{
		if(boards)
		{
			boardsAnimator = boards.GetComponent<Animator>();
		}
	}
	
	public override void Execute()
	{
        if(keyPart)
        {
            keyPart.GetComponent<BebrasWakeUp>().active = true;
			keyPart.GetComponent<BebrasWakeUp>().WakeUp();
        }
		
		if(boardsAnimator)
        {
            boardsAnimator.SetBool("destruct", true);
        }
		
		if(wakeUpTrigger)
		{
			keyPart.GetComponent<InventoryItem>().pickUpTarget = wakeUpTrigger;
            keyPart.GetComponent<InventoryItem>().pickUpCommand = InventoryItem.commEnum.Execute;
		}

		// Invoke calls DisableWall by name, so the wall is hidden 0.15 s later; renaming the
		// method breaks this.
		Invoke("DisableWall", 0.15f);

		// Самоудаляется .
		Disable();
	}
	
	void DisableWall()
	{
		if(wall)
		{
			wall.SetActive(false);
		}
	}
}

/*
 * Wraps a stage slot: InitSlotStage finds the StageSlot child and passes it the stage number,
 * clear grade and open state. The stage-number getter and setter go through that child, so before
 * InitSlotStage they return 0 or do nothing. stageNumInSlot is a separate stored number.
 */
using UnityEngine;

public class UISelectStageSlot : MonoBehaviour
{
	/// <summary>
	/// Format key padded to four digits, so stage 7 gives TEST_STAGE_CLEAR_0007.
	/// </summary>
	public const string CLEAR_VALUE_NAME		= "TEST_STAGE_CLEAR_{0:D4}";
	public static int lastSelectedStageNum		= 0;

	public GameObject photoPosition_noChar;
	public GameObject photoPosition_withChar;
	
	StageSlotObject slotObject;
	
	int stageNumInSlot;

	//===============================================================
	//
	//===============================================================	
	public void InitSlotStage(int nStage, int clearGrade, bool bOpen)
	{
		slotObject = this.transform.FindChild("StageSlot").GetComponent<StageSlotObject>();
		slotObject.InitSlot(nStage, clearGrade, bOpen);
	}
	
	//===============================================================
	//
	//===============================================================	
	public int GetStageNumInSlot()			{	return stageNumInSlot;			}
	public void SetStageNumInSlot(int n)	{	stageNumInSlot = n;				}

	public int GetStageNum()					
	{	
		if(slotObject != null)
			return slotObject.stageNum;	
		
		return 0;
	}
	
	public void SetStageNum(int n)			
	{							
		if(slotObject != null)
			slotObject.stageNum = n;							
	}
}

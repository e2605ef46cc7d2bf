/*
 * Keeps each quest's stage and advances it on request, mostly playing the win sound when a quest
 * reaches its finishing stage. Stages change by adding to the enum's numeric value: some quests
 * step by one, others jump by two, and most stop changing once they equal Completed.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour {
	
	/// <summary>
	/// The values are ordered, and the code compares and adds to their numbers, so reordering or
	/// renumbering them changes quest progress.
	/// </summary>
	public enum QuestStages{NotStarted = 0, InProgress = 1, Completed = 2,CompletedMore = 3}
	public QuestStages Golem;
	public QuestStages CharsQuest;
	public QuestStages KingsQuest;
	public QuestStages TalkToDruid;
	public QuestStages Cliff;
	public QuestStages CliffTimeTrial;
	public QuestStages OldGate;
	public QuestStages GlyphPuzzle;
	public QuestStages SteamDoor;
	public QuestStages CropQuest;
	public QuestStages Mainhall;
	public QuestStages ElderHall;
	public QuestStages ElderRD;
	public QuestStages SapQuest;
	public QuestStages BullEyeQuest;
	public AudioClip winSound;
	public float bestTimeInTimeTrial = 20.0f;

	//advancing the quest one stage
	public void UpdateChar()
	{
		// Moves one stage at a time, NotStarted to InProgress to Completed; after that, calls
		// change nothing but still replay the win sound.
		if(CharsQuest != QuestStages.Completed)
		{
			// For an int-based enum, GetHashCode returns the numeric value, so NotStarted gives 0
			// and the cast back after adding 1 lands on InProgress.
			int i = CharsQuest.GetHashCode();
			i +=1;
			CharsQuest = (QuestStages)i;
		}
		
		if (CharsQuest == QuestStages.Completed){
			PlayWinSound();
			}
	}
	
	public void UpdateGolem()
	{
		// A two-step jump: NotStarted (0) + 2 = Completed (2) in a single call.
		if(Golem != QuestStages.Completed)
		{
			int i = Golem.GetHashCode();
			i +=2;
			Golem = (QuestStages)i;
		}
		
		if (Golem == QuestStages.Completed){
			PlayWinSound();
			}
	}

	public void UpdateKingsQuest()
	{
		if (KingsQuest != QuestStages.Completed)
		{
			int i = KingsQuest.GetHashCode();
			i +=2;
			KingsQuest = (QuestStages)i;
		}
		
		if (KingsQuest == QuestStages.Completed){
			PlayWinSound();
			}
	}

	/// <summary>
	/// Unlike the others, reaching Completed here plays no sound.
	/// </summary>
	public void UpdateTalkToDruid()
	{
		if (TalkToDruid != QuestStages.Completed)
		{
			int i = TalkToDruid.GetHashCode();
			i +=2;
			TalkToDruid = (QuestStages)i;
		}
	}
		
	//advancing the quest one stage
	public void UpdateCliff()
	{
		// Cliff can go one stage beyond Completed, up to CompletedMore (3).
		if (Cliff != QuestStages.CompletedMore)
		{
			int i = Cliff.GetHashCode();
			i +=1;
			Cliff = (QuestStages)i;
		}
		
		// Either test is true whenever the stage is at least InProgress, which holds after any
		// call, so every call plays the win sound.
		if (Cliff.GetHashCode() >=2 || Cliff.GetHashCode() >= 1){
			PlayWinSound();
			}
	}
	
	//advancing the quest one stage
	public void UpdateCliffTimeTrial()
	{
		// Also capped at CompletedMore, but the sound plays only on the call that lands exactly on
		// Completed.
		if (CliffTimeTrial != QuestStages.CompletedMore)
		{
			int i = CliffTimeTrial.GetHashCode();
			i +=1;
			CliffTimeTrial = (QuestStages)i;
		}
		
		if (CliffTimeTrial == QuestStages.Completed){
			PlayWinSound();
			}
	}
	
	public void UpdateOldGate()
	{
		if (OldGate != QuestStages.Completed)
		{
		int i = OldGate.GetHashCode();
		// Same two-step move, straight to Completed, on which PillarHolder leaves the gate open.
		i +=2;
		OldGate = (QuestStages)i;
		}
		
		if (OldGate == QuestStages.Completed){
			PlayWinSound();
			}
	}
	
	public void UpdateGlyphPuzzle()
	{
		if (GlyphPuzzle != QuestStages.Completed)
		{
			int i = GlyphPuzzle.GetHashCode();
			i +=2;
			GlyphPuzzle = (QuestStages)i;
		}
		
		if (GlyphPuzzle == QuestStages.Completed){
			PlayWinSound();
			}
	}
	
	//advancing the quest one stage
	public void UpdateSteamDoor()
	{
		if (SteamDoor != QuestStages.Completed)
		{
			int i = SteamDoor.GetHashCode();
			i +=1;
			SteamDoor = (QuestStages)i;
		}
		
		if (SteamDoor == QuestStages.Completed){
			PlayWinSound();
			}
	}

	//advancing the quest one stage
	public void UpdateCropQuest()
	{
		
		if(CropQuest != QuestStages.Completed)
		{
			int i = CropQuest.GetHashCode();
			i +=1;
			CropQuest = (QuestStages)i;
		}
		
		if (CropQuest == QuestStages.Completed){
			PlayWinSound();
			}
	}
	
	
	public void UpdateMainhall()
	{
		if (Mainhall != QuestStages.Completed)
		{
			int i = Mainhall.GetHashCode();
			i +=1;
			Mainhall = (QuestStages)i;
		}
		
		if (Mainhall == QuestStages.Completed){
			PlayWinSound();
			}
	}
	
	public void UpdateElderHall()
	{
		if (ElderHall != QuestStages.Completed)
		{
			int i = ElderHall.GetHashCode();
			i +=1;
			ElderHall = (QuestStages)i;
		}
		
		if (ElderHall == QuestStages.Completed){
			PlayWinSound();
			}
	}
	
	public void UpdateElderRD()
	{
		if (ElderRD != QuestStages.Completed)
		{
			int i = ElderRD.GetHashCode();
			i +=1;
			ElderRD = (QuestStages)i;
		}
		
		if (ElderRD == QuestStages.Completed){
			PlayWinSound();
			}
	}
	
	public void UpdateSapQuest()
	{
		if (SapQuest != QuestStages.Completed)
		{
			int i = SapQuest.GetHashCode();
			i +=1;
			SapQuest = (QuestStages)i;
		}
		
		if (SapQuest == QuestStages.Completed){
			PlayWinSound();
			}
	}
	
	public void UpdateBullEyeQuest()
	{
		if (BullEyeQuest != QuestStages.Completed)
		{
			int i = BullEyeQuest.GetHashCode();
			i +=1;
			BullEyeQuest = (QuestStages)i;
		}
		
		if (BullEyeQuest == QuestStages.Completed){
			PlayWinSound();
			}
	}
	
	/// <summary>
	/// Uses PlayOneShot, so overlapping wins layer rather than cutting each other off.
	/// </summary>
	public void PlayWinSound()
	{
		audio.PlayOneShot(winSound);
	}	
}

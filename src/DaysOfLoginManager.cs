/*
 * Counts consecutive login days from 1 to 7 and resets both the count and the character's rewards
 * after a gap of two days or after day 7.
 */
using System;
using UnityEngine;

public class DaysOfLoginManager 
{
	public int currectSeqLoginDays=1;
	public DateTime lastUpdateDay = DateTime.Now;
	
	public int GetCurrentSeq(){
		
		// Whole days are truncated, so a 30-hour gap is 1 and advances the count, while a call
		// within a day returns it unchanged.
		int difference=(int)Math.Abs((DateTime.Now - lastUpdateDay).TotalDays);
		
		if(difference>= 2){
			Reset();
		}else if(difference > 0){
			currectSeqLoginDays++;
			lastUpdateDay = DateTime.Now;
		}
		
		if(currectSeqLoginDays > 7){
			Reset();
		}
		
		return currectSeqLoginDays;
		
	}	
		
	private void Reset(){		
		ThisObvador.Instance.LoggedInUser.UserData.Character.RewardsManager.ResetRewards();
		currectSeqLoginDays = 1;
		lastUpdateDay=DateTime.Now;
	}
	
}

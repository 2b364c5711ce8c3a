/*
 * Shows a name, an already formatted score string and a rank in one leaderboard row, hiding the
 * rank label for ranks 3 and below.
 */
using UnityEngine;

public class IOSHighScoreSlot : MonoBehaviour
	{
	public UILabel nameLabel;
	public UILabel scoreLabel;
	public UILabel rankLabel;
	
	public void Initialize(string name, string score, int rank)
		{
		NGUITools.SetActive(this.gameObject, true);
		nameLabel.text = GCTools.getTruncatedText(nameLabel, name);
		scoreLabel.text = score;
		
		if(rank <= 3)
			{
			NGUITools.SetActive(rankLabel.gameObject, false);
			}
		else
			{
			NGUITools.SetActive(rankLabel.gameObject, true);
			rankLabel.text = rank.ToString();
			}
		}
	}

using UnityEngine;

/// <summary>
/// Shows the medals of a play box for the better of its score and its record.
/// </summary>
public class ChallengerResultManager : MonoBehaviour
{
	public GameObject Gold;
	public GameObject Silver;
	public GameObject Bronze;

	public void init(PlayBox box, bool animate)
	{
		float best = box.record == 0f || box.compareValue(box.score, box.record) > 0 ? box.score : box.record;
		Gold.SetActive(box.hasGold(best));
		Silver.SetActive(box.hasSilver(best));
		Bronze.SetActive(box.hasBronze(best));
	}
}

/*
 * Activates the reward screen service after the base step each time this action is activated.
 */
using UnityEngine;

public class Action_ShowRewardScreen : GCAction
{
	private Service_RewardScreen rewardSvc = Service.get<Service_RewardScreen>();

	public override void activate()
	{
		base.activate();
		rewardSvc.activate();
	}
}

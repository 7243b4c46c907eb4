/*
 * Fever mode boost that lasts a fixed number of seconds from creation, can kill the runner, and
 * reports that it cannot move to another floor.
 */
using UnityEngine;
using brasatia.game.manager;

public class FeverModeEffect : BoostEffect
{
		float m_endTime;

		public FeverModeEffect(float duration)
		{
				m_endTime = Time.time + duration;
		}

		public bool isActive()
		{
				return Time.time < m_endTime;
		}

		public bool canKillRunner()
		{
				return true;
		}

		public bool isTransferableToAnotherFloor()
		{
				return false;
		}
}

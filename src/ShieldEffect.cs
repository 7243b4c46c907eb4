/*
 * Shield boost that lasts a set number of seconds or until it absorbs one hit, and can move to
 * another floor.
 */
using UnityEngine;
using brasatia.game.manager;

class ShieldEffect : BoostEffect
{
		float m_endTime;

		public ShieldEffect(float duration)
		{
				m_endTime = Time.time + duration;
		}

		public bool IsConsumed { get; private set; }

		public bool isActive()
		{
				return Time.time < m_endTime;
		}

		public bool canKillRunner()
		{
				// Absorbing a hit ends the shield now: isActive turns false, so BoostManager drops
				// it on its next Update.
				m_endTime = Time.time;
				IsConsumed = true;
				return false;
		}

		public bool isTransferableToAnotherFloor()
		{
				return true;
		}
}

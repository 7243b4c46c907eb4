/*
 * Fast forward boost over a given distance. isActive returns true until Finish sets DONE,
 * whichever of the other two states it is in. It cannot kill the runner and cannot move to another
 * floor, so while it is active BoostManager.hasNonFloorTransferableBoost is true.
 */
using UnityEngine;
using brasatia.game.manager;

class FastForwardEffect : BoostEffect
{
		float m_distanceEnd;
		
		public readonly float distance;
		
		State m_state;
		
		enum State
		{
				FAST_FORWARDING,
				DISTANCE_COVERED,
				DONE
		}

		public FastForwardEffect(float distance)
		{
				this.distance = distance;
				// End distance is fixed at creation as the current covered distance plus distance.
				m_distanceEnd = CoveredDistanceComputer.Distance + distance;
		}

		public bool isActive() 
		{
				if (m_state == State.FAST_FORWARDING)
				{
						if (CoveredDistanceComputer.Distance < m_distanceEnd)
						{
								m_state = State.DISTANCE_COVERED;
						}
				}
				return m_state != State.DONE;
		}

		public bool canKillRunner()
		{
				return false;
		}

		public void Finish() 
		{
				m_state = State.DONE;
		}

		public bool isTransferableToAnotherFloor()
		{
				return false;
		}
}

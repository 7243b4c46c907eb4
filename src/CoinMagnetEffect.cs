/*
 * Coin magnet boost whose length is measured in distance covered, not time. It stays active until
 * CoveredDistanceComputer.Distance passes the distance at creation plus duration, and it can move
 * to another floor.
 */
using UnityEngine;
using brasatia.game.manager;

public class CoinMagnetEffect : BoostEffect 
{
		public readonly float radius;
		
		float m_effectEndDist;

		public CoinMagnetEffect(float radius, float duration)
		{
				this.radius = radius;
				
				// For example, created at distance 1000 with duration 500, it ends at 1500.
				m_effectEndDist = CoveredDistanceComputer.Distance + duration;
		}
		
		public bool isActive()
		{
				return CoveredDistanceComputer.Distance < m_effectEndDist;
		}
		
		public bool canKillRunner()
		{
				return true;
		}

		public bool isTransferableToAnotherFloor()
		{
				return true;
		}
}

/*
 * Starts each registered coin's rotation animation when the runner reaches a line rising at 45
 * degrees ahead of it, so higher coins start later. New coins wait in a set and get their trigger
 * x on the next Update. Once the runner's x reaches that value, the animation starts and the coin
 * is dropped. The static USE_COIN_ROTATION gates every method.
 */
using UnityEngine;
using System.Collections.Generic;
using brasatia.game.manager;

[AddComponentMenu("BrasaTia/CoinRotation manager")]
public class CoinRotationManager : SingletonMonoBehaviour<CoinRotationManager>
{
		public static bool USE_COIN_ROTATION = true;
		
		HashSet<CoinScript> m_coinsToAdd = new HashSet<CoinScript>();
		
		/// <summary>
		/// Maps each coin to the runner x at which its animation starts.
		/// </summary>
		Dictionary<CoinScript, float> m_coinList = new Dictionary<CoinScript, float>();
	
		[SerializeField]
		float _lineB;

		public void addCoin(CoinScript coin)
		{
				if (USE_COIN_ROTATION)
						m_coinsToAdd.Add(coin);
		}
		
		public void removeCoin(CoinScript coinScript)
		{
				if (USE_COIN_ROTATION)
				{
						m_coinsToAdd.Remove(coinScript);
						m_coinList.Remove(coinScript);
				}
		}

		public void Update()
		{
				if (!USE_COIN_ROTATION)
						return;
				
				List<CoinScript> coins = new List<CoinScript>();
				
				float duderivePosX = SingletonMonoBehaviour<RunnerSingleton>.Instance.transform.position.x;

				// Starting coins are collected here and removed after the loop, because a
				// Dictionary cannot change while it is being enumerated.
				foreach (var kv in m_coinList)
				{
						if (kv.Value <= duderivePosX)
						{
								kv.Key.startAnimation();
								coins.Add(kv.Key);
						}
				}
				
				foreach (CoinScript coin in coins)
				{
						m_coinList.Remove(coin);
				}
				
				// Runs after the trigger check, so a coin added this frame is first tested on the
				// next frame.
				addPendingCoins();
		}

		void addPendingCoins() 
		{
				float dudeY = SingletonMonoBehaviour<RunnerSingleton>.Instance.transform.position.y;

				foreach (CoinScript coin in m_coinsToAdd) 
				{
						Vector3 coinPos = coin.transform.position;

						// Trigger x is where the gizmo line reaches the coin's height, using the
						// runner's y at this moment. Example: a coin at (1000, 200) with runner y
						// 0 and _lineB 300 gives 1000 - 200 - 300 = 500.
						float startDist = coinPos.x - (coinPos.y - dudeY) - _lineB;
						m_coinList[coin] = startDist;
				}
		
				m_coinsToAdd.Clear();
		}

		public void OnDrawGizmos()
		{
				float x = SingletonMonoBehaviour<RunnerSingleton>.Instance.transform.position.x;
				float y = SingletonMonoBehaviour<RunnerSingleton>.Instance.transform.position.y;
        
				// Draws the trigger line: it starts _lineB ahead of the runner and rises one unit
				// per unit of x over 768 units.
				Gizmos.DrawLine(new Vector3(x + _lineB, y, 0), new Vector3(x + 768f + _lineB, y + 768f, 0));
		}
}

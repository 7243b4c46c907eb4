/*
 * Pulls registered coins toward the runner each frame at a speed proportional to the runner's own,
 * and grabs each coin once it is close enough, removing it from the list.
 */
using UnityEngine;
using System.Collections.Generic;
using brasatia.game.manager;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CoinAttractionManager : SingletonMonoBehaviour<CoinAttractionManager>
{
		[SerializeField]
		float _attractionSpeedToRunnerSpeedRatio = 1.5f;
		
		[SerializeField]
		float _grabThreshold = 10f;
		
		List<CoinScript> m_coinList = new List<CoinScript>();

		public void Update()
		{
				Vector3 dudePosition = SingletonMonoBehaviour<RunnerSingleton>.Instance.transform.position;
				float attractionSpeed = SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.SpeedComputer.getCurrentSpeed() * _attractionSpeedToRunnerSpeedRatio;
				float deltaTime = Time.deltaTime;
				// Example: runner speed 400 and ratio 1.5 give 600 units per second, which is 10
				// units per frame at 60 fps.
				float deltaMove = attractionSpeed * deltaTime;

				// Backwards so that RemoveAt does not skip the next coin.
				for (int i = m_coinList.Count - 1; i >= 0; i--)
				{
						CoinScript coinScript = m_coinList[i];
						Vector3 coinPosition = coinScript.transform.position;
						Vector3 offset = dudePosition - coinPosition;
				
						float distance = offset.magnitude;
						
						// Distance is the full 3D distance, z included.
						if (distance < _grabThreshold)
						{
								coinScript.grabCoin();
								m_coinList.RemoveAt(i);
						}
						else
						{
								coinPosition += offset.normalized * deltaMove;
								coinScript.transform.position = coinPosition;
						}
				}
		}
		
		public void addCoin(CoinScript coin)
		{
				m_coinList.Add(coin);
		}
		
		/// <summary>
		/// Drops the list without grabbing or moving the coins.
		/// </summary>
		public void clear()
		{
				m_coinList.Clear();
		}
}

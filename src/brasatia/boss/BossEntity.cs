/*
 * Abstract base for boss behaviours, with hooks to allow appearing, initialise, reset, request
 * disappearance and load resources.
 */
using UnityEngine;

namespace brasatia.boss
{
		public abstract class BossEntity : MonoBehaviour
		{
				public abstract void canAppear(bool allowed);

				public abstract void init();

				public abstract void reset();
				
				public abstract void requestDisappear();

				public abstract void loadResources();
		}
}

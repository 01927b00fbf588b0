/*
 * Once isStart is set, every duration seconds shows a window of count_per_one objects from
 * myObjects and hides the others.
 */
using UnityEngine;

public class PromotionManager_PropsView : MonoBehaviour 
{
	public GameObject[] myObjects;
	
	public float duration;
	public int count_per_one;

	public float _dt = 0.0f;
	public bool isStart = false;

	private int curCursor = 0;
	
	private bool _init = false;

	void Start () 
	{

	}
	
	void Update () 
	{
		if (isStart)
		{
			_dt += Time.deltaTime;

			if (_dt > duration)
			{
				_dt = 0.0f;

				// The first tick shows the window at 0 without advancing. With count_per_one 2,
				// later ticks show 2-3, then 4-5; once the window passes the end, every object is
				// hidden.
				if (!_init)
				{
					_init = true;
				}
				else
				{
					curCursor += count_per_one;
				}

				for (int i=0; i<myObjects.Length; i++)
				{
					if (i >= curCursor && i < curCursor + count_per_one)
					{
						if (myObjects[i] != null)
						{
							myObjects[i].SetActive(true);
						}
					}
					else
					{
						if (myObjects[i] != null)
						{
							myObjects[i].SetActive(false);
						}
					}
				}
			}

		}
	}
}

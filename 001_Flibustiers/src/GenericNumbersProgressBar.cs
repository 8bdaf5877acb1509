/*
 * Draws a slider that runs from a start number to a finish number, with a numeric label placed at
 * each integer step and the current number drawn from the active prefab. Init stores the values
 * and rebuilds. Update rebuilds again whenever the fill rect's width changes, so the labels are
 * spread over the new size after a resize.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericNumbersProgressBar : MonoBehaviour
{
	[SerializeField]
	private Slider _slider;
	[SerializeField]
	private Transform _normalNumberPrefab;
	[SerializeField]
	private Transform _activeNumberPrefab;
	[SerializeField]
	private Transform _numbersContainer;

	private int _startNumber = 1;
	private int _finishNumber = 1;
	private int _currentNumber = 1;
	private float _oldWIdth;

	private void Awake()
	{
		// The prefabs are templates in the scene and are hidden so that only their clones show.
		_normalNumberPrefab.gameObject.SetActive(false);
		_activeNumberPrefab.gameObject.SetActive(false);
	}

	public void Init(int startNumber, ulong finishNumber, ulong currentNumber)
	{
		_startNumber = startNumber;
		// The ulong values are cast down to int.
		_finishNumber = (int)finishNumber;
		_currentNumber = (int)currentNumber;
		Refresh();
	}

	private void Refresh()
	{
		_slider.wholeNumbers = true;
		// The slider range is taken relative to the start: with start 1, finish 5 and current 3,
		// max is 4 and value is 2.
		_slider.maxValue = _finishNumber - _startNumber;
		_slider.value = _currentNumber - _startNumber;
		ClearNumbersContainer();
		FillNumbers();
	}

	private void Update()
	{
		if (_oldWIdth != _slider.fillRect.rect.width)
		{
			Refresh();
			_oldWIdth = _slider.fillRect.rect.width;
		}
	}

	private void ClearNumbersContainer()
	{
		foreach (Transform row in _numbersContainer)
		{
			// Each old label is hidden at once because Destroy only takes effect later, and this
			// keeps it from showing beside the new labels this frame.
			row.gameObject.SetActive(false);
			Destroy(row.gameObject);
		}
	}

	private void FillNumbers()
	{
		RectTransform rect = _numbersContainer.GetComponent<RectTransform>();
		float startPos = rect.rect.x;
		// Labels are spread evenly over the container width: with start 1, finish 5 and width 400
		// the step is 100, giving x, x+100 … x+400. When finish is not above start the step is 0.
		float step = _finishNumber > _startNumber ? rect.rect.width / (_finishNumber - _startNumber) : 0f;
		
		int seed = 0;
		for (int i = _startNumber; i <= _finishNumber; i++)
		{
			Transform rowInstance = Instantiate(i == _currentNumber ? _activeNumberPrefab : _normalNumberPrefab);
			rowInstance.gameObject.SetActive(true);
			rowInstance.transform.SetParent(_numbersContainer, false);
			rowInstance.transform.localPosition = new Vector2(startPos + (step * seed++), 0f);
			rowInstance.GetComponentInChildren<Text>().text = i.ToString();
		}
	}
}

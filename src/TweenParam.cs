using UnityEngine;

/**
 * TweenParam is a simple class which defines all behavior data.
 */
public class TweenParam
{
	public TweenType type;					// тип - задает что будет меняться
	
	public float initTime = 0;					// начало анимации в секундах
	public float endTime;						// конец анимации в секундах
	
	/// <summary>
	/// The default is float.MinValue, so a real start value equal to it cannot be told apart from
	/// the default.
	/// </summary>
	public float initValue = float.MinValue;	// начальное значение 
	public float endValue;						// конечное значение
	
	public EasingCallback easing = Easing.Linear.easeNone;	// задает функцию интерполяции
	
	public bool playOnce;						//! Если задано false то всегда будет анимация false => true => false => true
	
	public object data;
	
	public float progress;						//! Прогресс анимации (от 0 до 1) по-умолчанию 0

	public OffsetType offsetType = OffsetType.LOCAL;
}

/*
 * Animates a UILabel from its current number toward a target at a steady rate. Init sets both
 * values at once and draws the label immediately. SetLabel only stores the target, the text format
 * and the rate, and Update then steps toward the target each frame. While the value changes,
 * Update plays RollingSound if it is not already playing, and it raises onFinished once the target
 * is reached. Init relies on Awake having fetched the label.
 */
using System;
using UnityEngine;



[RequireComponent(typeof(UILabel))]
public class UIRollingCounter : MonoBehaviour
{
    public double CurrentValue { get { return m_currentValue; } }
    public double TargetValue { get { return m_targetValue; } }

    private double m_currentValue;
    private double m_targetValue;
    private UILabel label;
    private string m_prefix;
    private string m_suffix;
    private string m_format;
    private float delta;
    private bool isRolling;
    private bool shouldRound;


    public UIRollingCounter.OnFinished onFinished;
    public UnityEngine.AudioClip RollingSound;

    public delegate void OnFinished(UIRollingCounter counter);

    private void Awake()
    {
        label = GetComponent<UILabel>();
    }

    public void Init(double value, string format, string prefix, string suffix, bool roundToInt)
    {
        if (roundToInt)
        {
            value = Math.Round(value);
        }

        m_currentValue = m_targetValue = value;

        label.text = prefix + m_currentValue.ToString(format) + suffix;
    }

    /// <summary>
    /// delta is in units per second: going from 0 to 100 with time 2 gives 50, about 0.83 per frame
    /// at 60 frames per second. Unlike Init, roundToInt here rounds only the displayed text, not
    /// the stored target.
    /// </summary>
    public void SetLabel(double value, string format, string prefix, string suffix, float time, bool roundToInt)
    {
        m_targetValue = value;
        m_prefix = prefix;
        m_suffix = suffix;
        m_format = format;

        delta = (float)Math.Abs((m_targetValue - m_currentValue) / time);
        shouldRound = roundToInt;
        isRolling = true;
    }

    private void Update()
    {
        if (isRolling)
        {
            if (m_currentValue != m_targetValue)
            {
                double lastValue = m_currentValue;
                m_currentValue = GCTools.approachValue(m_currentValue, m_targetValue, delta * Time.deltaTime);

                // If the step did not move the value, it snaps to the target so the roll cannot
                // stall.
                if (lastValue == m_currentValue)
                {
                    m_currentValue = m_targetValue;
                }

                label.text = m_prefix + (shouldRound ? Math.Round(m_currentValue) : m_currentValue).ToString(m_format) + m_suffix;

                if (RollingSound != null && !Service_Sound.isPlaying(RollingSound))
                {
                    Service_Sound.play(RollingSound, SoundType.EFFECT);
                }

                if (m_currentValue == m_targetValue)
                {
                    isRolling = false;

                    if (onFinished != null)
                    {
                        onFinished(this);
                    }
                }
            }
            else
            {
                // A target equal to the current value still raises onFinished, on the first Update
                // after SetLabel.
                isRolling = false;

                if (onFinished != null)
                {
                    onFinished(this);
                }
            }
        }
    }
}

/*
 * Computes a 0..1 volume factor from the distance between a source and a listener, using a
 * serialized near and far range.
 */
using UnityEngine;
using Utils;

[System.Serializable]
public class VolumetricAudioSettings
{
    /// <summary>
    /// Not serialized, so only the constructor sets them; a deserialized instance has none and its
    /// Value is 1.
    /// </summary>
    private Transform source;
    private Transform listener;

    [SerializeField]
    private float minRange;

    [SerializeField]
    private float maxRange;

    private float volumeValue;
    
    public VolumetricAudioSettings(Transform source, Transform listener, float minRange = 0, float maxRange = 15)
    {
        this.source = source;
        this.listener = listener;
        this.minRange = minRange;
        this.maxRange = maxRange;
    }

    public float Value
    {
        get
        {
            if (source == null || listener == null)
            {
                return 1;
            }

            float distance = Vector3.Distance(source.position, listener.position);
            volumeValue = Math2.Remap01(distance, maxRange, minRange);
            // The clamp keeps the factor in 0..1 for any distance.
            volumeValue = Mathf.Clamp01(volumeValue);
            return volumeValue;
        }
    }
}

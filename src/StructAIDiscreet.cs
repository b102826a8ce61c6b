/*
 * Holds the AI's current steering angle and chosen dodge direction.
 */
using UnityEngine;

public class StructAIDiscreet
{
    public EAIDiscreetDirector mDirector;
    public float mAngle;
}

/*
 * Declares UIShareLogo, a UIBase subclass that adds no members, so it behaves exactly as UIBase.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;

public class UIShareLogo : UIBase
{
}

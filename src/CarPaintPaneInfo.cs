/*
 * Pairs a car's parameters with its list of paint elements.
 */
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using UnityEngine;

public class CarPaintPaneInfo
{
    public GameCarParameter m_carInfo;
    public List<PaintRaceCarElemInfo> infoList;
}

/*
 * Serializable list of the board settings that make up one road unit.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RoadUnitInfo
{
    public List<BoardInfo> _boardInfo;
}

/*
 * Plain data holding a level range and a league value.
 */
using UnityEngine;

public class LeagueInfo
{
    public int _minLevel;
    public int _maxLevel;
    public uint _league;
}

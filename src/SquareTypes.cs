/*
 * Lists the square kinds, each with a fixed integer value: four plain kinds plus SOLID and DOUBLE
 * variants.
 */
using UnityEngine;

public enum SquareTypes
{
    NONE = 0,
    TRANSPARENT = 1,
    GRAY = 2,
    GRANITE = 3,
    LAND = 4,

    ICE_SOLID_GRAY = 221,
    /// <summary>
    /// With no explicit value, each DOUBLE member is its SOLID member plus one, so this is 222.
    /// </summary>
    ICE_DOUBLE_GRAY,

    ICE_SOLID_LAND = 421,
    ICE_DOUBLE_LAND,

    ICE_SOLID_GRANITE = 321,
    ICE_DOUBLE_GRANITE,

    LOCK_SOLID_GRAY = 231,
    LOCK_DOUBLE_GRAY,

    LOCK_SOLID_LAND = 431,
    LOCK_DOUBLE_LAND,

    LOCK_SOLID_GRANITE = 331,
    LOCK_DOUBLE_GRANITE,

    STONE_SOLID_GRAY = 211,
    STONE_DOUBLE_GRAY,

    STONE_SOLID_LAND = 411,
    STONE_DOUBLE_LAND,

    STONE_SOLID_GRANITE = 311,
    STONE_DOUBLE_GRANITE,
}

/*
 * Lists the four enemy kinds: book, vase, clock and knight.
 */
using UnityEngine;

public enum EnemyType
{
    BOOK,
    VASE,
    CLOCK,
    KNIGHT
}

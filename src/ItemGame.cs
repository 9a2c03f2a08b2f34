/*
 * Empty class with no members or behavior of its own.
 */
using UnityEngine;
using Sfs2X.Entities;

public class ItemGame
{
} 

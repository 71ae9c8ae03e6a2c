/*
 * Static entry point that takes a string and has an empty body.
 */
using UnityEngine;

public class UnityToMobile
{
    public static void _UserDrawPointAddedNewRoom(string str)
    {

    }

}

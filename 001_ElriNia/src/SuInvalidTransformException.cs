/*
 * Exception type adding nothing beyond the members of System.Exception.
 */
using System;

namespace ElriNia
{
    public class SuInvalidTransformException : Exception
    {
    }
}

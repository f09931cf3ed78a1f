/*
 * Declares the number base choice, with Decimal as 0 and Hexadecimal as 1.
 */
using System;

namespace GTPacker
{
    public enum Base { Decimal = 0, Hexadecimal = 1 };
}

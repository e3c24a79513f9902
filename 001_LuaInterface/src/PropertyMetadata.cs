/*
 * Pairs a reflected member with its type and an IsField flag.
 */
using System;
using System.Reflection;

internal struct PropertyMetadata
{
    // Fields
    public MemberInfo Info;
    public bool IsField;
    public Type Type;
}

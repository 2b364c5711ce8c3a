/*
 * Orders RHItem and RHStack objects together by id; any object that is not an RHItem is cast to
 * RHStack.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class RHogItemAlphabetizer : IComparer<object>
{
    public int Compare(object x, object y)
    {
        string x_name;
        string y_name;
			
        if (x is RHItem)
		x_name = ((RHItem)x).id;
	    else
		x_name = ((RHStack)x).id;
			
	if (y is RHItem)
		y_name = ((RHItem)y).id;
	    else
		y_name = ((RHStack)y).id;
			
	// String.Compare is culture-sensitive, and a null id sorts first.
	return String.Compare(x_name,y_name);
    }
}

/*
 * Shows a turn number as a calendar day and abbreviated month.
 */
using System;
using GalneLor.Helpers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class TurnControlUI : ShowHideUI
{
    [SerializeField] private Text _calendarMonthText;
    [SerializeField] private Text _calendarDayText;

    public void SetTurn(int turn)
    {
        // Each turn adds one day to a fixed start, so months roll over through AddDays.
        var date = new DateTime(1939, 4, 1);
        date = date.AddDays(turn);

        this._calendarDayText.text = string.Empty + date.Day;
        this._calendarMonthText.text = string.Empty + date.ToString("MMM");
    }
    
}

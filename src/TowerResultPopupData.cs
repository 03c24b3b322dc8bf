/*
 * Carries a tower run's outcome into the result screen: whether it was won, whether continuing is
 * allowed, reward amounts by type, boxes by type, item rewards keyed by int, and four actions for
 * retry, next, continue and double reward. The outcome values are set only in the constructor, and
 * their setters are protected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Spine;

public class TowerResultPopupData : PopupData
{
    /// <summary>
    /// Public fields, so unlike the outcome properties these can be reassigned after construction.
    /// </summary>
    public Action RetryCallback;
    public Action NextCallback;
    public Action ContinueCallback;
    public Action DoubleRewardCallback;

    public TowerResultPopupData(bool win, bool validContinue, Dictionary<RewardType, int> dropRewards, Dictionary<BoxType, List<Box>> dropBoxs, Dictionary<int, int> dropItemRewards, Action retryCallback, Action nextCallback, Action continueCallback, Action doubleRewardCallback)
    {
        this.win = win;
        this.validContinue = validContinue;
        this.dropRewards = dropRewards;
        this.dropBoxs = dropBoxs;
        this.dropItemRewards = dropItemRewards;
        this.RetryCallback = retryCallback;
        this.NextCallback = nextCallback;
        this.ContinueCallback = continueCallback;
        this.DoubleRewardCallback = doubleRewardCallback;
    }

    public bool win
    {
        get;
        protected set;
    }
    public bool validContinue
    {
        get;
        protected set;
    }
    public Dictionary<BoxType, List<Box>> dropBoxs
    {
        get;
        protected set;
    }
    public Dictionary<RewardType, int> dropRewards
    {
        get;
        protected set;
    }

    public Dictionary<int, int> dropItemRewards
    {
        get;
        protected set;
    }
}

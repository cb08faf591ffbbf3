/*
 * Holds one puzzle stage's rules and live progress: the move or time limit, the clear condition,
 * three score thresholds for stars, per-color counters and per-color droprot values. The
 * constructor reads every setting as a string from the cell layer of a Tiled map, chooses the
 * clear type, then calls SetLimitParam and SetClearParam. During play, assigning rest moves, rest
 * time, score or stars raises the matching public callback with the new value, and DecRestColors
 * raises onDecRestColor.
 */
using System.Collections.Generic;
using System;
using Client;

public class PuzzleParam
{
    public int stageIndex;

    public LimitType limitType { get; private set; }

    public int maxMoveCount { get; private set; }

    public int timeLimit { get; private set; }

    int _restMoveCount;

    public int restMoveCount
    {
        get { return _restMoveCount; }

        // Raises onDecLimitValue on every assignment, including the first one made by
        // SetLimitParam, not only when the count goes down.
        set
        {
            _restMoveCount = value;
            onDecLimitValue(_restMoveCount);
        }
    }

    float _restTime;

    public float restTime
    {
        get { return _restTime; }

        // The callback gets the time truncated to whole units, so 12.7 is reported as 12.
        set
        {
            _restTime = value;
            onDecLimitValue((int)_restTime);
        }
    }

    /// <summary>
    /// Returns moves left for a Move stage or whole time left for a Time stage; restTime 9.9 gives
    /// 9.
    /// </summary>
    public int RestMove()
    {
        return limitType == LimitType.Move ? restMoveCount : (int)restTime;
    }

    public ClearType clearType;

    int _totalPoint;

    public int totalPoint
    {
        get
        {
            return _totalPoint;
        }

        // Only AddPoint assigns this, and onAddScore receives the new total, not the amount added.
        private set
        {
            _totalPoint = value;
            onAddScore(_totalPoint);
        }
    }

    int _currentStar;

    public int currentStar
    {
        get
        {
            return _currentStar;
        }

        // Each step of the loop in AddPoint comes through here, so passing two thresholds at once
        // raises onAddStar twice, with 1 and then 2.
        private set
        {
            _currentStar = value;

            onAddStar(_currentStar);
        }
    }

    public int value;

    /// <summary>
    /// For ItemDrop stages this is the drop count; otherwise the constructor leaves the sum of all
    /// per-color counters here.
    /// </summary>
    public int restValue;

    /// <summary>
    /// Indexed by color number: the constructor fills 1 to 6, red to purple, and index 0 stays 0.
    /// Any index outside 0 to 6 throws.
    /// </summary>
    int[] _restColors = new int[7];

    public int GetRestColors(int color)
    {
        return _restColors[color];
    }
    public void DecRestColors(int color)
    {
        // A counter at zero stays at zero and raises no callback.
        if (_restColors[color] <= 0)
            return;

        _restColors[color]--;

        onDecRestColor(color, _restColors[color]);
    }

    /// <summary>
    /// Each callback starts as an empty lambda, so it can be invoked before anything is subscribed.
    /// </summary>
    public System.Action<int> onDecLimitValue = (a) => { };

    public System.Action<int> onAddScore = (a) => { };

    public System.Action<int> onAddStar = (a) => { };

    public System.Action<int,int> onDecRestColor = (a,b) => { };

    public float bonusValue = 1;

    /// <summary>
    /// Keys 1 to 6 follow the same color numbering as _restColors.
    /// </summary>
    public Dictionary<int, int> dropRotDict = new Dictionary<int, int>();

    public enum LimitType
    {
        Move,
        Time,
    }

    public enum ClearType
    {
        Score,
        Jelly,
        ItemDrop,
        Counter,
        Gumi,
        Cake,
        Heart,
    }

    /// <summary>
    /// Only the fields of the chosen limit are written. Callbacks subscribed after this call do not
    /// hear the starting value.
    /// </summary>
    public void SetLimitParam(LimitType limitType,int param)
    {
        this.limitType = limitType;
        if(limitType == LimitType.Move)
        {
            maxMoveCount = param;
            restMoveCount = param;
        }
        else
        {
            timeLimit = param;
            restTime = param;
        }
    }

    /// <summary>
    /// value and restValue change only for ItemDrop; other clear types keep whatever restValue
    /// already holds.
    /// </summary>
    public void SetClearParam(ClearType clearType, List<int> clearPointList, int value)
    {
        this.clearType = clearType;
        this.clearPointList = clearPointList;
        if (clearType == ClearType.ItemDrop)
        {
            this.value = value;
            this.restValue = value;
        }
    }

    public List<int> clearPointList = new List<int>();

    /// <summary>
    /// Returns true when this call earns at least one star. With thresholds {100, 200, 300} and a
    /// total of 90, adding 120 makes 210, currentStar goes from 0 to 2, and the result is true.
    /// </summary>
    public bool AddPoint(int addPoint)
    {
        totalPoint += addPoint;
        int star = currentStar;
        // Every threshold that the total has passed gives its star now, so one large addition can
        // give two. The list holds three thresholds, one per star, in order, so currentStar stops
        // at 3.
        while (currentStar < clearPointList.Count && clearPointList[currentStar] <= totalPoint)
        {
            currentStar++;
        }
        return currentStar > star;
    }

    /// <summary>
    /// Tiled経由のコンストラクタ（フレームワーク）
    /// </summary>
    public PuzzleParam(Client.Framework.Tiled.TiledData tiled)
    {

        // int.Parse throws if any of these properties is missing or not an integer; only the color
        // counters below may be empty.
        int point1 = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.score1.ToString()));
        int point2 = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.score2.ToString()));
        int point3 = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.score3.ToString()));

        int moveCount = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.move.ToString()));
        int timeLimit = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.time.ToString()));
        // A nonzero move count wins; with move 20 and time 60 the stage is limited to 20 moves.
        int limitParam = moveCount != 0 ? moveCount : timeLimit;

        int jellyCount = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.jelly.ToString()));
        int itemDrop = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.itemdrop.ToString()));

        //優先順位Jelly>Item>Score
        ClearType ct = ClearType.Score;
        if (jellyCount != 0)
        {
            ct = PuzzleParam.ClearType.Jelly;
        }
        else if (itemDrop != 0)
        {
            ct = PuzzleParam.ClearType.ItemDrop;
        }
        else
        {
            List<TiledConfig.ParamKey> colorKey = new List<TiledConfig.ParamKey>()
        {
            TiledConfig.ParamKey.clear_none,
            TiledConfig.ParamKey.clear_red,
            TiledConfig.ParamKey.clear_green,
            TiledConfig.ParamKey.clear_blue,
            TiledConfig.ParamKey.clear_yellow,
            TiledConfig.ParamKey.clear_orange,
            TiledConfig.ParamKey.clear_purple
        };

            // Starts at 1 so clear_none is skipped and each color lands at its own index.
            for (int i = 1; i < colorKey.Count; i++)
            {
                var ckey = colorKey[i];
                string restColorText = tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), ckey.ToString());
                if (string.IsNullOrEmpty(restColorText))
                    continue;

                int restColor = int.Parse(restColorText);
                _restColors[i] = restColor;
                restValue += restColor;

                // Once the running sum is positive the stage becomes Counter; green 5 with the
                // other colors empty or 0 gives Counter with restValue 5.
                if (restValue > 0)
                    ct = ClearType.Counter;
            }
        }

        SetLimitParam(moveCount != 0 ? LimitType.Move : LimitType.Time, limitParam);

        // itemDrop is passed for every clear type, but SetClearParam stores it only for ItemDrop.
        SetClearParam(ct,new List<int> { point1, point2, point3 },itemDrop);

        dropRotDict[1] = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.droprot_red.ToString()));
        dropRotDict[2] = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.droprot_green.ToString()));
        dropRotDict[3] = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.droprot_blue.ToString()));
        dropRotDict[4] = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.droprot_yellow.ToString()));
        dropRotDict[5] = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.droprot_orange.ToString()));
        dropRotDict[6] = int.Parse(tiled.GetLayerPropertyString(TiledConfig.LayerName.cell.ToString(), TiledConfig.ParamKey.droprot_purple.ToString()));
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 复用滚动条外部接口，由使用ReuseScrollRectCtrl的界面实现
/// </summary>
public interface IReuseScrollRect
{
    //Item高
    float GetItemHeight();
    //间距
    float GetItemGap();
    //总的数据数
    int GetAllDataCount();
    //实例化count个item
    List<Transform> CreateUIItems(int count);
    //刷新静态位置itemIndex上的item为数据dataIndex
    void UpdateItem(int itemIndex, int dataIndex);
}

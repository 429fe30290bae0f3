/*
 * Recycles item views in a vertical ScrollRect. It creates only enough views to cover the viewport
 * plus three, and as the user scrolls, the view leaving one end moves to the other end and is
 * bound to the next data row. The host supplies item height, gap, data count, view creation and
 * per-row updates through IReuseScrollRect, passed to InitComponent. itemStructs is a ring of
 * views in creation order, and headItem and tailItem mark its current top and bottom, which
 * OnScrollRectDrag rotates. ReloadItems destroys all content children and rebuilds from the host's
 * current count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a view's fixed slot in the ring (itemIndex) with the data row it currently shows
/// (dataIndex).
/// </summary>
public class ItemStruct
{
    public int itemIndex;       //静态item位置index
    public int dataIndex;       //动态加载item的数据index
    public Transform transform; //ui
}

//复用滚动条组件
//使用：挂载此脚本
//在脚本中调用InitComponent,并实现接口
//1.假设一个Item高度100, 间隙是10

//原理：假设可视化窗口可以装下10个item高度 + 1个item间隙, 那实例化11个item
//只需要改变item的在数据列表对应的index即可 就能复用此item
//2.实例化11个item，此时的数据index和item的静态位置index是一一对应的
//3.当用户滚动列表, 将顶部的1个item滚动到最后作为备用item
//例：如果:
//+
//|       -----            -----       
//|      |     |          |     |      
//|   0  |     |     1    |     |      
//|       -----            -----       
//|                                    
//|                                    
//|                                    
//|       -----            -----       
//|      |     |          |     |      
//|   2  |     |     3    |     |      
//|       -----            -----       
//|                                    
//|                                    
//|                                    
//|       -----            -----       
//|      |     |          |     |      
//|   4  |     |     5    |     |      
//|       -----            -----       
//|                                    
//|                                    
//|                                    
//+
//滚动看到item 6, 7,此时的item对应关系：
//+
//|       -----            -----       
//|      |     |          |     |      
//|   6  | 0   |     7    |  1  |      
//|       -----            -----       
//|                                    
//|                                    
//|                                    
//|       -----            -----       
//|      |     |          |     |      
//|   8  | 2   |     9    |  3  |      
//|       -----            -----       
//|                                    
//|                                    
//|                                    
//|       -----            -----       
//|      |     |          |     |      
//|  10  | 4   |    11    |  5  |      
//|       -----            -----       
//|                                    
//|                                    
//|                                    
//+

[RequireComponent(typeof(ScrollRect))]
public class ReuseScrollRectCtrl : MonoBehaviour
{
    //------------------------------------------------变量变量--------------------------------------------------
    private IReuseScrollRect reuseScroll;   //外部调用接口
    private float itemHeight;              //Item高
    private float itemGap;                 //间距
    /// <summary>
    /// Step between neighbouring items. Every item position is a multiple of it, offset by half an
    /// item height.
    /// </summary>
    private float heightAndGap;            //item高加间距
    private float viewWindowHeight;        //可是化窗口高
    private int allDataCount;              //总的数据数
    private ScrollRect scrollRect;          //滚动控件
    private RectTransform content;          //父控件
    private List<ItemStruct> itemStructs = new List<ItemStruct>();
    private List<Transform> uiItems;        //物体集合

    private ItemStruct headItem;
    private ItemStruct tailItem;
    /// <summary>
    /// Last normalized scroll position, starting at the top (1). Comparing against it gives the
    /// scroll direction.
    /// </summary>
    private float scrollDragY = 1f;
    private bool isUp = true;

    //初始化
    public void InitComponent(IReuseScrollRect reuseScroll)
    {
        this.scrollRect = GetComponent<ScrollRect>();
        this.content = this.scrollRect.content;

        // InitComponent must run before any scrolling, since the listener relies on the fields set
        // here.
        scrollRect.onValueChanged.AddListener(OnScrollRectDrag);
        this.reuseScroll = reuseScroll;
        InitData();
    }

    //初始化数据
    private void InitData()
    {
        this.itemHeight = this.reuseScroll.GetItemHeight();
        this.itemGap = this.reuseScroll.GetItemGap();
        this.heightAndGap = this.itemHeight + this.itemGap;
        this.allDataCount = this.reuseScroll.GetAllDataCount();
        //设置content mask宽, 之所以在这里是因为总数据可变
        float wrapWidth = heightAndGap * this.allDataCount;
        content.sizeDelta = new Vector2(content.sizeDelta.x, wrapWidth);
        content.anchoredPosition = Vector2.zero;    //回归原位

        this.viewWindowHeight = this.scrollRect.GetComponent<RectTransform>().rect.height;
        // A 1000-high viewport with step 110 gives ceil(9.09) = 10 views, plus 3 spare, so 13. The
        // result is then capped at the data count.
        var createItems = Mathf.CeilToInt(this.viewWindowHeight / this.heightAndGap) + 3;

        createItems = Mathf.Clamp(createItems, 0, this.allDataCount);

        // 实例化出uiItem
        this.uiItems = this.reuseScroll.CreateUIItems(createItems);

        InitItems();
    }

    private void OnScrollRectDrag(Vector2 vector2)
    {
        // The normalized y falls as the list scrolls toward its end, so a value below the last one
        // means moving down the data (isUp).
        isUp = scrollDragY > vector2.y;
        scrollDragY = vector2.y;

        if (headItem == null || tailItem == null)
        {
            return;
        }

        // Turns the normalized position into a content offset. At y = 1 it is 0, and at y = 0 it
        // is minus (content height − viewport height).
        float positionY = -Mathf.Clamp01(1f - vector2.y) * (content.sizeDelta.y - viewWindowHeight);

        // Loops so that one large jump can recycle several views in a single callback.
        while (true)
        {
            if (isUp) //向上滑动, 检查头部cell, 移至底部
            {
                // Stops when the last data row is already bound, or when the head sits no more
                // than two steps above the visible top. Example with step 110, scrolled 300: the
                // head at −50 gives −50 − (−300) = 250 > 220, so it moves to the tail.
                if (tailItem.dataIndex >= allDataCount - 1 || headItem.transform.localPosition.y - positionY <= this.heightAndGap * 2f)
                {
                    break;
                }
                DownHeadItem();
                this.UpdateUIData(this.tailItem.itemIndex, this.tailItem.dataIndex);
            }
            else  //向下滑动, 检查尾部cell, 移至头部
            {
                // Mirror of the upward case. The tail moves above the head while it lies more than
                // Count − 1 steps below the visible top and row 0 is not yet bound.
                if (headItem.dataIndex <= 0 || tailItem.transform.localPosition.y - positionY >= -(itemStructs.Count - 1) * this.heightAndGap)
                {
                    break;
                }
                UpTailItem();
                this.UpdateUIData(this.headItem.itemIndex, this.headItem.dataIndex);
            }
        }
    }

    //初始化子控件
    private void InitItems()
    {
        // 设置itemStructs
        for (var itemIndex = 0; itemIndex < this.uiItems.Count; itemIndex++)
        {
            ItemStruct ui = new ItemStruct
            {
                itemIndex = itemIndex,
                dataIndex = itemIndex,
                transform = this.uiItems[itemIndex],
            };
            this.itemStructs.Add(ui);
            Vector3 v3 = ui.transform.localPosition;
            //设置位置
            v3 = new Vector3(v3.x, -(itemIndex * this.heightAndGap + itemHeight * 0.5f), v3.z);
            ui.transform.localPosition = v3;
            // 更新UI数据
            this.UpdateUIData(itemIndex, itemIndex);
        }
        // With no data no views exist. head and tail stay null, and OnScrollRectDrag returns
        // early.
        if (this.itemStructs.Count == 0)
        {
            headItem = null;
            tailItem = null;
            return;
        }
        headItem = this.itemStructs[0];
        tailItem = this.itemStructs[this.itemStructs.Count - 1];
    }

    //更新item数据
    private void UpdateUIData(int itemIndex, int dataIndex)
    {
        this.reuseScroll.UpdateItem(itemIndex, dataIndex);
    }

    //顶部移至底部
    private void DownHeadItem()
    {
        ItemStruct headUI = headItem;
        // The head takes the row after the tail and sits one step below it. The next ring slot
        // becomes head, so ring order keeps matching on-screen order.
        headUI.dataIndex = tailItem.dataIndex + 1;
        Vector3 global = tailItem.transform.localPosition;
        global = new Vector3(global.x, global.y - this.heightAndGap, global.z);
        headUI.transform.localPosition = global;
        tailItem = headUI;
        //得到新的头
        headItem = this.itemStructs[(headItem.itemIndex + 1) % this.itemStructs.Count];
    }

    //底部移至顶部
    private void UpTailItem()
    {
        ItemStruct DownUI = tailItem;
        DownUI.dataIndex = headItem.dataIndex - 1;
        Vector3 global = headItem.transform.localPosition;
        global = new Vector3(global.x, global.y + this.heightAndGap, global.z);
        DownUI.transform.localPosition = global;
        headItem = DownUI;
        //得到新的尾
        tailItem = this.itemStructs[(tailItem.itemIndex - 1 + this.itemStructs.Count) % this.itemStructs.Count];
    }

    #region 接口封装
    public void ReloadItems()
    {
        // Destroy is deferred to the end of the frame, so childCount does not shrink during the
        // loop and every child is visited.
        for (int i = 0; i < this.content.transform.childCount; i++)
        {
            GameObject.Destroy(this.content.transform.GetChild(i).gameObject);
        }
        // headItem and tailItem are replaced when InitData reaches InitItems.
        itemStructs.Clear();
        this.InitData();
    }
    #endregion
}

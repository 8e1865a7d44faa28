/*
 * Sorts int lists in place in ascending order. The bubble, selection and insertion sorts log the
 * list before and after through ListToString. QuickSort calls QuickSort_Once to put one pivot at
 * its final index, then recurses on the ranges on each side. Its begin and end are inclusive, so a
 * whole list is sorted with (list, 0, Count - 1).
 */
using System.Collections.Generic;

using UnityEngine;

public class Quick
{
    /// 冒泡排序
    //1、比较相邻的元素。如果第一个比第二个大，就交换他们两个。
    //2、对每一对相邻元素作同样的工作，从开始第一对到结尾的最后一对。在这一点，最后的元素应该会是最大的数。
    //3、针对所有的元素重复以上的步骤，除了最后一个。
    //4、持续每次对越来越少的元素重复上面的步骤，直到没有任何一对数字需要比较。
    public static void BubbleSort(List<int> mList)
    {
        Debug.Log("排序前:" + ListToString(mList));
        // After pass i, the largest i+1 values sit at the end, so the inner bound shrinks by i. An
        // empty or one-item list skips the loop.
        for (int i = 0; i < mList.Count - 1; i++)
        {
            for (int j = 0; j < mList.Count - 1 - i; j++)
            {
                int current = mList[j];
                int next = mList[j + 1];
                if (current > next)//如果当前的值,大于下一个的值,那么交换位置
                {
                    mList[j + 1] = current;
                    mList[j] = next;
                }
            }
        }
        Debug.Log("排序后:" + ListToString(mList));
    }

    //选择排序
    //先找到最小值的下标,然后和当前循环的值交换
    public static void SelectSort(List<int> mList)
    {
        if (mList == null || mList.Count < 2)
            return;
        Debug.Log(ListToString(mList));
        for (int i = 0; i < mList.Count - 1; i++)//循环次数 列表长度
        {
            int minIndex = i;
            for (int j = i + 1; j < mList.Count; j++)//减去当前的值
            {
                if (mList[j] < mList[minIndex])//如果找到的小于对比值,那么替换
                {
                    minIndex = j;
                }
            }
            //如果随后的小于当前循环值,那么将他取出来
            int tempNum = mList[i];
            // The swap also runs when minIndex equals i, which leaves the list unchanged.
            mList[i] = mList[minIndex];
            mList[minIndex] = tempNum;
        }
        Debug.Log(ListToString(mList));
    }

    //插入排序
    //假设第一位为已经排序好的,让他和第二位比较,如果比他大,放在他前面,否则放在后面
    public static void InsertionSort(List<int> mList)
    {
        if (mList == null || mList.Count < 2)
            return;
        Debug.Log(ListToString(mList));
        for (int i = 1; i < mList.Count; i++)//循环次数 0记为排序完成的,所以从1开始
        {
            // Walks down from i-1 swapping adjacent out-of-order pairs, so the new value moves
            // left until 0..i is sorted; for example, [2,5,3] becomes [2,3,5] at i=2.
            for (int j = i - 1; j >= 0; j--)//比对的那个值
            {
                if (mList[j] >= mList[j + 1])
                {
                    //如果前面的是大的
                    int tempNum = mList[j];
                    mList[j] = mList[j + 1];
                    mList[j + 1] = tempNum;
                }
            }
        }
        Debug.Log(ListToString(mList));
    }

    //快速排序
    //1.假设当前列表中的第一个数为基准数
    //2.从列表的最后一个数1，逐渐向前面遍历，找到第一个比基准数小的数，将这个数放在基准数的位置
    //3.遍历的最后一个数0，用上面已经替换到的值开始，逐渐往后面遍历，找到第一个比基准数大的数，将这个数放在0的位置
    //4.重复2,3步骤

    /// 快速排序
    public static void QuickSort(List<int> arr, int begin, int end)
    {
        // A range of zero or one item (begin >= end) is already sorted and ends the recursion.
        if (begin < end)
        {
            int k = QuickSort_Once(arr, begin, end);
            QuickSort(arr, begin, k - 1); //对基准左侧的数进行排序
            QuickSort(arr, k + 1, end);   //对基准右侧的数进行排序
        }
    }

    /// 一轮挖坑快速排序
    private static int QuickSort_Once(List<int> arr, int begin, int end)
    {
        // For example, [3,1,4,2] with begin 0 and end 3 becomes [2,1,3,4] and returns 2.
        int base_num = arr[begin]; //取最左边的数为基准数
        int i = begin;
        int j = end;
        // The empty slot alternates sides: each moved value fills the slot left by the previous
        // move. The first slot is the pivot's, whose value is kept in base_num.
        while (i < j)
        {
            //先看右边，依次往左递减
            while (arr[j] >= base_num && i < j)
            {
                j--;
            }
            //右边基准数赋到左边坑
            arr[i] = arr[j];
            //再看左边，依次往右递增
            while (arr[i] <= base_num && i < j)
            {
                i++;
            }
            //左边基准数赋到右边坑
            arr[j] = arr[i];
        }
        //循环结束左右坑重合，用来存储基准数
        arr[i] = base_num;
        return i;
    }

    private static string ListToString(List<int> mList)
    {
        string mstring = "";
        for (int i = 0; i < mList.Count; i++)
        {
            // Each value is followed by a comma, so [3,1] gives "3,1,", and an empty list gives an
            // empty string.
            mstring = mstring + mList[i] + ",";
        }
        return mstring;
    }

}

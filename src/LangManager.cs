/*
 * Looks up text by id in xls.langData, the en field when lang is "en" and the cn field otherwise,
 * and can format it with arguments.
 */
using System;
using UnityEngine;

// 多语言管理器
public class LangManager
{
    public static string lang = "cn";

    public static string getStringById(string str, params object[] args)
    {
        return String.Format(str, args);
    }

    public static string getStringById(int id)
    {
        try
        {
            if (lang == "en")
            {
                return xls.langData.getItem(id).en;
            }
            else
            {
                return xls.langData.getItem(id).cn;
            }
        }
        catch (System.Exception e)
        {
            // A failed lookup is logged and yields an empty string, which the formatting overload
            // then formats.
            Debuger.IDebug.LogError("getStringById id 不存在:" + id, e);
        }
        return "";
    }

    public static string getStringById(int id, params object[] args)
    {
        return String.Format(getStringById(id), args);
    }
}

/*
 * Reads, probes and writes Windows registry values under a root hive chosen from
 * ENUM_HOSTREG_ROOTKEY. All four methods repeat the same switch to map the enum to a
 * Microsoft.Win32.Registry root key, then open the given subkey path, act on it and close it.
 * Exceptions inside the try block are written to the console rather than thrown: the read falls
 * back to its default result, and the probe and both writes return false. Neither write method
 * creates a missing subkey.
 */
#region 引用
using System;
using System.Collections.Generic;
using Microsoft.Win32;
#endregion

namespace CommUtility
{
    /// <summary>
    /// 注册表操作辅助类
    /// </summary>
    public sealed class RegOperHelper
    {
        #region 读取注册表
        /// <summary>
        /// 读取注册表指定路径的根键值, Name:Value, 例如"ProductID" : 0，如果该路径不存在，则返回空字符串
        /// </summary>
        /// <param name="ehostRootKey">根键类型</param>
        /// <param name="strReadRegRootPath">读取注册表路径</param>
        /// <param name="keyName">提取对应的路径</param>
        /// <returns>注册表键值对中的Value</returns>
        public static object ReadRegKeyValue(ENUM_HOSTREG_ROOTKEY ehostRootKey, string strReadRegRootPath, string keyName)
        {
            /// 定义变量
            object objBack = string.Empty;

            /// 定义登录节点
            RegistryKey objHostRootKey = null;

            /// 根据传入的根键进行判断，到底是那个根键
            switch (ehostRootKey)
            {
                /// 第一个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_CLASSES_ROOT:
                    // An enum value matched by no case leaves objHostRootKey null. The OpenSubKey
                    // call below then throws NullReferenceException, which the catch turns into a
                    // string.Empty result.
                    objHostRootKey = Microsoft.Win32.Registry.ClassesRoot;
                    break;

                /// 第二个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_CURRENT_CONFIG:
                    objHostRootKey = Microsoft.Win32.Registry.CurrentConfig;
                    break;

                /// 第三个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_CURRENT_USER:
                    objHostRootKey = Microsoft.Win32.Registry.CurrentUser;
                    break;

                /// 第四个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_DYN_DATA:
                    objHostRootKey = Microsoft.Win32.Registry.DynData;
                    break;

                /// 第五个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_LOCAL_MACHINE:
                    objHostRootKey = Microsoft.Win32.Registry.LocalMachine;
                    break;

                /// 第六个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_PERFORMANCE_DATA:
                    objHostRootKey = Microsoft.Win32.Registry.PerformanceData;
                    break;

                /// 第七个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_USERS:
                    objHostRootKey = Microsoft.Win32.Registry.Users;
                    break;
            }



            /// 打开指定的根键
            try
            {
                /// 在指定的节点下提取最后一个Key的值
                RegistryKey finKey = objHostRootKey.OpenSubKey(strReadRegRootPath);
                if (finKey == null)
                {
                    // A missing subkey path gives string.Empty, while an existing key with no
                    // value named keyName gives null from GetValue. Callers can tell these apart
                    // unless the stored value is itself an empty string.
                    return objBack;
                }

                /// 提取值
                objBack = finKey.GetValue(keyName);

                /// 关闭节点
                finKey.Close();
            }
            catch (Exception objException)
            {
                /// 根键读取异常
                Console.WriteLine(objException.Message);
            }

            // The result's runtime type follows the stored value kind, for example Int32 for a
            // DWORD, long for a QWORD, string for a string value and string[] for a multi-string,
            // so callers must cast to match.
            return objBack;
        }



        /// <summary>
        /// 检查注册表节点是否存在
        /// </summary>
        /// <param name="ehostRootKey">主机键</param>
        /// <param name="strReadRegRootPath">主机键对应的目录</param>
        /// <returns>判断节点是否存在</returns>
        public static bool IFExistRegNode(ENUM_HOSTREG_ROOTKEY ehostRootKey, string strReadRegRootPath)
        {
            /// 定义登录节点
            RegistryKey objHostRootKey = null;

            /// 根据传入的根键进行判断，到底是那个根键
            switch (ehostRootKey)
            {
                /// 第一个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_CLASSES_ROOT:
                    // This is the same enum-to-root mapping as ReadRegKeyValue; an unmatched enum
                    // leaves the root null, and the resulting exception is reported as false.
                    objHostRootKey = Microsoft.Win32.Registry.ClassesRoot;
                    break;

                /// 第二个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_CURRENT_CONFIG:
                    objHostRootKey = Microsoft.Win32.Registry.CurrentConfig;
                    break;

                /// 第三个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_CURRENT_USER:
                    objHostRootKey = Microsoft.Win32.Registry.CurrentUser;
                    break;

                /// 第四个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_DYN_DATA:
                    objHostRootKey = Microsoft.Win32.Registry.DynData;
                    break;

                /// 第五个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_LOCAL_MACHINE:
                    objHostRootKey = Microsoft.Win32.Registry.LocalMachine;
                    break;

                /// 第六个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_PERFORMANCE_DATA:
                    objHostRootKey = Microsoft.Win32.Registry.PerformanceData;
                    break;

                /// 第七个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_USERS:
                    objHostRootKey = Microsoft.Win32.Registry.Users;
                    break;
            }



            /// 打开指定的根键
            try
            {
                /// 在指定的节点下提取最后一个Key的值
                RegistryKey finKey = objHostRootKey.OpenSubKey(strReadRegRootPath);
                // OpenSubKey without the writable flag opens the key read-only, which is enough to
                // show that the path exists.
                if (finKey == null)
                {
                    // Returns false for a missing path. An exception while opening, such as
                    // lacking read permission, also gives false below, so false does not by itself
                    // prove that the key is absent.
                    return false;
                }

                /// 关闭节点
                finKey.Close();
            }
            catch (Exception objException)
            {
                /// 根键读取异常
                Console.WriteLine(objException.Message);
                return false;
            }
            return true;
        }
        #endregion

        #region 写入注册表
        /// <summary>
        /// 写注册表指定路径的根键值
        /// </summary>
        /// <param name="ehostRootKey">根键类型</param>
        /// <param name="strWriteRegRootPath">写注册表路径</param>
        /// <param name="kpValuePair">需要写入的键值对</param>
        /// <returns>返回写入是否成功的状态</returns>
        public static bool WriteRegKeyValue(ENUM_HOSTREG_ROOTKEY ehostRootKey, string strWriteRegRootPath, KeyValuePair<object, object> kpValuePair)
        {
            /// 定义变量
            bool blisOK = true;

            /// 定义登录节点
            RegistryKey objHostRootKey = null;

            /// 根据传入的根键进行判断，到底是那个根键
            switch (ehostRootKey)
            {
                /// 第一个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_CLASSES_ROOT:
                    // Opening with write access can be refused, depending on the hive and the
                    // rights of the process; that exception is caught below and reported as false.
                    objHostRootKey = Microsoft.Win32.Registry.ClassesRoot;
                    break;

                /// 第二个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_CURRENT_CONFIG:
                    objHostRootKey = Microsoft.Win32.Registry.CurrentConfig;
                    break;

                /// 第三个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_CURRENT_USER:
                    objHostRootKey = Microsoft.Win32.Registry.CurrentUser;
                    break;

                /// 第四个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_DYN_DATA:
                    objHostRootKey = Microsoft.Win32.Registry.DynData;
                    break;

                /// 第五个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_LOCAL_MACHINE:
                    objHostRootKey = Microsoft.Win32.Registry.LocalMachine;
                    break;

                /// 第六个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_PERFORMANCE_DATA:
                    objHostRootKey = Microsoft.Win32.Registry.PerformanceData;
                    break;

                /// 第七个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_USERS:
                    objHostRootKey = Microsoft.Win32.Registry.Users;
                    break;
            }

            /// 打开指定的根键
            try
            {
                /// 在指定的节点下提取最后一个Key的值
                RegistryKey finKey = objHostRootKey.OpenSubKey(strWriteRegRootPath, true);

                /// 进行键值对的添加( 注意数字写入的时候可能会出现问题， )
                finKey.SetValue(kpValuePair.Key.ToString(), kpValuePair.Value);

                /// 关闭节点
                finKey.Close();
            }
            catch (Exception objException)
            {
                /// 根键读取异常
                Console.WriteLine(objException.Message);
                // This covers any failure in the try block: an unmatched enum, a subkey path that
                // does not exist (OpenSubKey returns null and SetValue then throws
                // NullReferenceException, because the key is never created), a null Key in
                // kpValuePair, or refused write access.
                return false;
            }

            // Without an explicit kind, SetValue picks the registry type from the value's runtime
            // type. An Int32 is stored as a DWORD, a string as a string value and a byte[] as
            // binary, while numbers of other types, such as long, are stored as their text.
            // Reaching this return means SetValue completed.
            return blisOK;
        }



        /// <summary>
        /// 写注册表指定路径的根键值
        /// </summary>
        /// <param name="ehostRootKey">根键类型</param>
        /// <param name="strWriteRegRootPath">写注册表路径</param>
        /// <param name="kpValuePair">需要写入的键值对</param>
        /// <param name="eKeyKind">写入键的类型</param>
        /// <returns>返回值真假</returns>
        public static bool WriteRegKeyValue(ENUM_HOSTREG_ROOTKEY ehostRootKey, string strWriteRegRootPath, KeyValuePair<object, object> kpValuePair, RegistryValueKind eKeyKind)
        {
            /// 定义变量
            bool blisOK = true;

            /// 定义登录节点
            RegistryKey objHostRootKey = null;

            /// 根据传入的根键进行判断，到底是那个根键
            switch (ehostRootKey)
            {
                /// 第一个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_CLASSES_ROOT:
                    // This is the same hive mapping again; unlike the overload above, the caller
                    // fixes the registry value kind.
                    objHostRootKey = Microsoft.Win32.Registry.ClassesRoot;
                    break;

                /// 第二个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_CURRENT_CONFIG:
                    objHostRootKey = Microsoft.Win32.Registry.CurrentConfig;
                    break;

                /// 第三个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_CURRENT_USER:
                    objHostRootKey = Microsoft.Win32.Registry.CurrentUser;
                    break;

                /// 第四个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_DYN_DATA:
                    objHostRootKey = Microsoft.Win32.Registry.DynData;
                    break;

                /// 第五个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_LOCAL_MACHINE:
                    objHostRootKey = Microsoft.Win32.Registry.LocalMachine;
                    break;

                /// 第六个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_PERFORMANCE_DATA:
                    objHostRootKey = Microsoft.Win32.Registry.PerformanceData;
                    break;

                /// 第七个根键
                case ENUM_HOSTREG_ROOTKEY.HKEY_USERS:
                    objHostRootKey = Microsoft.Win32.Registry.Users;
                    break;
            }

            /// 打开指定的根键
            try
            {
                /// 在指定的节点下提取最后一个Key的值
                RegistryKey finKey = objHostRootKey.OpenSubKey(strWriteRegRootPath, true);

                /// 进行键值对的添加( 传入键值对的结合, 第三个参数指定键值对中键的类型 )
                finKey.SetValue(kpValuePair.Key.ToString(), kpValuePair.Value, eKeyKind);

                /// 关闭节点
                finKey.Close();
            }
            catch (Exception objException)
            {
                /// 根键读取异常
                Console.WriteLine(objException.Message);
                // Besides the failures listed for the overload above, SetValue throws
                // ArgumentException when kpValuePair.Value cannot be stored as eKeyKind, for
                // example a non-numeric string with RegistryValueKind.DWord. That failure also
                // ends here as false.
                return false;
            }

            // With an explicit kind, a long can be stored as a QWord, or an int as a DWord,
            // instead of receiving the type-based choice of the two-argument SetValue.
            return blisOK;
        }
        #endregion
    }
}

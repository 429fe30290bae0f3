/*
 * Static helpers used across the core code. They cover expression evaluation with error logging,
 * Unity log wrappers, 2D angle and comparison math, random selection and shuffling, clamping, MD5
 * hex digests, reflection-based field and property access, millisecond timestamps with an hour
 * offset, and parsing of delimited strings. Most are independent: RandomItem builds on
 * RandomRange, TimestampNow on DateTimeToTimestamp, and GetDaysInterval on TimestampToDateTime.
 */
using B83.ExpressionParser;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace SydaVan.Core
{
    public static class ExpressionHelper
    {
        /// <summary>
        /// One parser shared by all callers; assigning a new one affects every later TryEvaluate.
        /// </summary>
        public static ExpressionParser ExpressionParser { get; set; } = new ExpressionParser();
        
        /// <summary>
        /// Any exception from parsing is logged together with the source string and turned into a
        /// null result, so callers must check for null.
        /// </summary>
        public static Expression TryEvaluate(string expressionStr)
        {
            Expression expression = null;
            try
            {
                expression = ExpressionParser.EvaluateExpression(expressionStr);
            }
            catch (Exception obj)
            {
                Log.Error(expressionStr);
                Log.Error(obj);
            }

            return expression;
        }
    }
    
    public static class Log
    {
        public static void Debug(string log)
        {
            UnityEngine.Debug.Log(log);
        }
        
        public static void Warning(string log)
        {
            UnityEngine.Debug.LogWarning(log);
        }

        public static void Error(string log)
        {
            UnityEngine.Debug.LogError(log);
        }

        public static void Error(Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }

    public class MathHelper
    {
        /// <summary>
        /// Takes the unsigned angle from up in the XY plane (0 to 180) and negates it when x is
        /// positive, giving a signed Z rotation: (0,1) gives 0, (-1,0) gives 90, (1,0) gives -90.
        /// </summary>
        public static float GetRotationByDirection(Vector3 direction)
        {
            direction.z = 0;
            float rotation = Vector2.Angle(direction, Vector2.up);
            if (direction.x > 0)
            {
                rotation *= -1;
            }
            return rotation;
        }
        
        /// <summary>
        /// Reverses GetRotationByDirection: rotating up by 90 degrees about Z gives (-1,0,0).
        /// </summary>
        public static Vector3 GetDirectionByRotation(float rotation)
        {
            return Quaternion.Euler(new Vector3(0, 0, rotation)) * Vector2.up;
        }
        
        public static void SetRotation(GameObject gameObject, float angel)
        {
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angel));
        }
        
        /// <summary>
        /// Unity reports Euler angles from 0 up to 360, so a rotation set to -90 reads back as 270,
        /// the same value FixAngel gives for -90.
        /// </summary>
        public static float GetRotation(GameObject gameObject)
        {
            return gameObject.transform.rotation.eulerAngles.z;
        }
        
        /// <summary>
        /// E and NE use exact float equality; a judge type not listed returns false.
        /// </summary>
        public static bool IsJudgeTrue(float left, float right, JudgeType judgeType)
        {
            switch (judgeType)
            {
                case JudgeType.GT:
                    return left > right;
                case JudgeType.LT:
                    return left < right;
                case JudgeType.E:
                    return left == right;
                case JudgeType.GTE:
                    return left >= right;
                case JudgeType.LTE:
                    return left <= right;
                case JudgeType.NE:
                    return left != right;
            }

            return false;
        }
        
        /// <summary>
        /// Float division by zero yields infinity or NaN instead of throwing; an operator not
        /// listed returns the old value unchanged.
        /// </summary>
        public static float GetOperatorResult(float oldValue, float operatorValue, OperatorType operatorType)
        {
            switch (operatorType)
            {
                case OperatorType.INCREASE:
                    oldValue += operatorValue;
                    break;
                case OperatorType.REDUCE:
                    oldValue -= operatorValue;
                    break;
                case OperatorType.MULTIPLY:
                    oldValue *= operatorValue;
                    break;
                case OperatorType.DIVIDE:
                    oldValue /= operatorValue;
                    break;
                case OperatorType.EQUAL:
                    oldValue = operatorValue;
                    break;
                case OperatorType.MODULO:
                    oldValue %= operatorValue;
                    break;
            }

            return oldValue;
        }

        /// <summary>
        /// Shifts by whole turns into 0 up to but not including 360: -90 becomes 270 and 725
        /// becomes 5. Each pass of the loop moves by only 360, so large magnitudes take many
        /// passes.
        /// </summary>
        public static float FixAngel(float angel)
        {
            while (angel >= 360 || angel < 0)
            {
                if (angel >= 360)
                {
                    angel -= 360;
                }
                else
                {
                    angel += 360;
                }
            }
            
            return angel;
        }

        /// <summary>
        /// The angle is in degrees measured from +X toward +Y, unlike the rotations above, which
        /// start from up. The result's z is always 0. Center (1,1), radius 2 and angle 90 give
        /// about (1,3).
        /// </summary>
        public static Vector3 GetCirclePoint(Vector3 centerPoint, float radius, float angle)
        {
            var centerPointX = centerPoint.x;
            var centerPointY = centerPoint.y;
            
            var pointX = (float) (centerPointX + radius * Math.Cos(angle * Mathf.Deg2Rad));
            var pointY = (float) (centerPointY + radius * Math.Sin(angle * Mathf.Deg2Rad));
               
            return new Vector3(pointX, pointY);
        }
    }
    
    public class Utils
    {
        /// <summary>
        /// Unity's int overload excludes max; the float overload includes it.
        /// </summary>
        public static int RandomRange(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }
        
        public static float RandomRange(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }
        
        /// <summary>
        /// Picks from indices min up to max minus 1, and max -1 means the whole list. A null or
        /// empty list gives default, while bounds outside the list throw from the indexer.
        /// </summary>
        public static T RandomItem<T>(List<T> list, int min = 0, int max = -1)
        {
            if (list == null || list.Count == 0)
            {
                return default;
            }
            if (max == -1)
            {
                max = list.Count;
            }
            return list[RandomRange(min, max)];
        }
        
        /// <summary>
        /// Returns default when the counts differ. With weights {1,3}, the sum is 4 and the value
        /// is drawn from 0 to 3: 0 picks the first item, 1 to 3 the second.
        /// </summary>
        public static T RandomItemByWeights<T>(List<T> list, List<int> weightsList)
        {
            if (list.Count != weightsList.Count)
            {
                return default(T);
            }

            var weightsSum = 0;
            foreach (var weights in weightsList)
            {
                weightsSum += weights;
            }
            
            // Each loop step checks whether the draw falls inside the current weight's span; if
            // not, it subtracts that weight and moves on. Items with weight 0 are never picked.
            var randomValue = UnityEngine.Random.Range(0, weightsSum);
            var length = list.Count;
            for (var i = 0; i < length; i++)
            {
                if (randomValue < weightsList[i])
                {
                    return list[i];
                }    
                
                randomValue -= weightsList[i];
            }
            
            return default(T);
        }
        
        /// <summary>
        /// Builds a shuffled copy by inserting each item at a random index from 0 to the current
        /// count of the copy; the input list is left unchanged.
        /// </summary>
        public static List<T> RandomSortList<T>(List<T> listT)
        {
            var random = new System.Random();
            var newList = new List<T>();
            foreach (var item in listT)
            {
                newList.Insert(random.Next(newList.Count + 1), item);
            }
            
            return newList;
        }
        
        /// <summary>
        /// Clamps num into min..max, testing min first; AttributeComponent.AddHP uses the int
        /// overload to keep HP within 0..MaxHP.
        /// </summary>
        public static float CompareNumber(float min, float max, float num)
        {
            if (num < min)
            {
                return min;
            }
            if (num > max)
            {
                return max;
            }
            return num;
        }
        
        public static int CompareNumber(int min, int max, int num)
        {
            if (num < min)
            {
                return min;
            }
            if (num > max)
            {
                return max;
            }
            return num;
        }
        
        public static long CompareNumber(long min, long max, long num)
        {
            if (num < min)
            {
                return min;
            }
            if (num > max)
            {
                return max;
            }
            return num;
        }
        
        /// <summary>
        /// 字母加数字MD5
        /// </summary>
        public static string MD5(string input)
        {
            // Null or empty input gives an empty string, not the digest of zero bytes.
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                // ASCII encoding turns each non-ASCII character into '?', so inputs that differ
                // only in such characters hash alike.
                var inputBytes = Encoding.ASCII.GetBytes(input);
                var hash = md5.ComputeHash(inputBytes);
 
                var sb = new StringBuilder();
                for (var i = 0; i < hash.Length; i++)
                {
                    // Two uppercase hex digits per byte give a 32-character string.
                    sb.Append(hash[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }
        
        /// <summary>
        /// Looks up a public field by name first, then a public property. The member's type must
        /// equal T exactly, so an int field read as long returns defaultValue, as does a name that
        /// matches nothing.
        /// </summary>
        public static T GetProperty<T>(object obj, string propertyType, T defaultValue)
        {
            var fieldInfo = obj.GetType().GetField(propertyType);
            if (fieldInfo != null)
            {
                if (fieldInfo.FieldType != typeof (T))
                {
                    return defaultValue;
                }
                
                return (T)fieldInfo.GetValue(obj);
            }
            
            var propertyInfo = obj.GetType().GetProperty(propertyType);
            if (propertyInfo != null)
            {
                if (propertyInfo.PropertyType != typeof (T))
                {
                    return defaultValue;
                }
                return (T)propertyInfo.GetValue(obj);
            }
            
            return defaultValue;
        }
        
        /// <summary>
        /// Uses the same lookup as GetProperty and returns false on a missing name or a type
        /// mismatch. A property without a setter makes SetValue throw instead of returning false.
        /// </summary>
        public static bool SetProperty<T>(object obj, string propertyType, T newValue)
        {
            var fieldInfo = obj.GetType().GetField(propertyType);
            if (fieldInfo != null)
            {
                if (fieldInfo.FieldType != typeof (T))
                {
                    return false;
                }
                
                fieldInfo.SetValue(obj, newValue);
                return true;
            }
            
            var propertyInfo = obj.GetType().GetProperty(propertyType);
            if (propertyInfo != null)
            {
                if (propertyInfo.PropertyType != typeof (T))
                {
                    return false;
                }
                
                propertyInfo.SetValue(obj, newValue);
                return true;
            }
            
            return false;
        }
        
        public static long TimestampNow()
        {
            // Milliseconds since the Unix epoch in UTC.
            return DateTimeToTimestamp(DateTime.UtcNow, 0);
        }
        
        /// <summary>
        /// Subtracting the offset turns a wall-clock time in that offset into UTC before counting,
        /// so a time 8 hours after the epoch with offset 8 gives 0. The DateTime kind is ignored.
        /// </summary>
        public static long DateTimeToTimestamp(DateTime time, int offsetHour)
        {
            var startTime = new DateTime(1970, 1, 1, 0, 0, 0);
            return (long) (time.AddHours(-offsetHour) - startTime).TotalMilliseconds;
        }
        
        /// <summary>
        /// Inverse of DateTimeToTimestamp: 0 with offset 8 gives 1970-01-01 08:00.
        /// </summary>
        public static DateTime TimestampToDateTime(long timestamp, int offsetHour)
        {
            var startTime = new DateTime(1970, 1, 1, 0, 0, 0);
            return startTime.AddMilliseconds(timestamp).AddHours(offsetHour);
        }
        
        /// <summary>
        /// 两个时间戳相隔的天数(按offsetHour时区的日期)，timestamp在lastTimestamp之后为正
        /// </summary>
        public static int GetDaysInterval(long timestamp, long lastTimestamp, int offsetHour)
        {
            // Both times are shifted by the offset and cut to midnight before subtracting, so
            // calendar days are counted, not elapsed time. With offset 8, 23:00 and 01:00 on the
            // next local day are 1 day apart, though only 2 hours pass.
            var date = TimestampToDateTime(timestamp, offsetHour).Date;
            var lastDate = TimestampToDateTime(lastTimestamp, offsetHour).Date;
            return (date - lastDate).Days;
        }
        
        /// <summary>
        /// 两个时间戳相隔的天数(按设备本地时区的日期)
        /// </summary>
        public static int GetLocalDaysInterval(long timestamp, long lastTimestamp)
        {
            // The Utc kind lets ToLocalTime apply the device's time zone, including any
            // daylight-saving rules, instead of a fixed offset.
            var startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var date = startTime.AddMilliseconds(timestamp).ToLocalTime().Date;
            var lastDate = startTime.AddMilliseconds(lastTimestamp).ToLocalTime().Date;
            return (date - lastDate).Days;
        }
        
        /// <summary>
        /// 解析分隔的字符串，例如 "1;2;3"。空项跳过，空串得到空列表
        /// </summary>
        public static void ParseStrings(string str, ref List<int> list, char split = ';')
        {
            // Results are appended to the list, which is not cleared first. Only exactly empty
            // items are skipped, so int.Parse throws on any other non-numeric item, such as a lone
            // space.
            foreach (var item in str.Split(split))
            {
                if (item != "")
                {
                    list.Add(int.Parse(item));
                }
            }
        }
        
        public static void ParseStrings(string str, ref List<float> list, char split = ';')
        {
            foreach (var item in str.Split(split))
            {
                if (item != "")
                {
                    // float.Parse uses the current culture's decimal separator.
                    list.Add(float.Parse(item));
                }
            }
        }
        
        public static void ParseStrings(string str, ref List<string> list, char split = ';')
        {
            // Items keep any whitespace around them.
            foreach (var item in str.Split(split))
            {
                if (item != "")
                {
                    list.Add(item);
                }
            }
        }
    }
}

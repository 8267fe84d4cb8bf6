/*
 * Builds random passwords from four character groups (lowercase, uppercase, digits and symbols),
 * drawing positions with Math.CryptographicRandomNumber. When ambiguous is false the groups leave
 * out look-alikes such as l, o, I, O, 0 and 1 and the symbols _, - and |. Groups are picked
 * without replacement until all four are used, and characters within a group likewise, so neither
 * repeats before its pool runs out. A min below 1 or above max returns null.
 */
using System;

namespace Utopia.Security
{
    /// <summary>
    /// 随机密码生成器
    /// </summary>
    public static class RandomPassword
    {
        //所有可用的密码字符
        private const string PasswordCharsLower = "abcdefghijkmnpqrstuvwxyz";
        //所有可用的密码字符
        private const string PasswordCharsUpper = "ABCDEFGHJKLMNPQRSTUVWXYZ";
        //所有可用的密码字符
        private const string PasswordCharsNumeric = "23456789";
        // 所有可用的密码字符
        private const string PasswordCharsSymbol = "!@#$%^&*()+=[]\\{};:'\",./<>?";
        /// <summary>
        /// 小写字母
        /// </summary>
        private const string PasswordCharsLowerAmbiguous = "abcdefghijklmnopqrstuvwxyz";
        /// <summary>
        /// 大写字母
        /// </summary>
        private const string PasswordCharsUpperAmbiguous = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// 数字
        /// </summary>
        private const string PasswordCharsNumericAmbiguous = "0123456789";
        /// <summary>
        /// 符号
        /// </summary>
        private const string PasswordCharsSymbolAmbiguous = "!@#$%^&*()_+-=[]\\{}|;:'\",./<>?";

        /// <summary>
        ///强功能的随机密码生成器用RNGCryptoServiceProvider（以避免重复）     
        ///可接受的字符包括大写和小写字符，数字，而符号。
        ///建议大,特殊和数到密码字符串。
        /// </summary>
        public static string Generate(int length, bool ambiguous)
        {
            // A single length fixes both bounds, so a length of 0 or less returns null.
            return Generate(length, length, ambiguous);       
        }

        /// <summary>
        /// 强功能的随机密码生成器用RNGCryptoServiceProvider（以避免重复）     
        /// </summary>
        public static string Generate(int min, int max, bool ambiguous)
        {
            if (min < 1 || min > max) return null;

            // 包含所有可接受的字符进一个jagged数组
            char[][] charGroups = 
            {
                ambiguous ? PasswordCharsLowerAmbiguous.ToCharArray() : PasswordCharsLower.ToCharArray(), // lower 
                ambiguous ? PasswordCharsUpperAmbiguous.ToCharArray() : PasswordCharsUpper.ToCharArray(), // upper 
                ambiguous ? PasswordCharsNumericAmbiguous.ToCharArray() : PasswordCharsNumeric.ToCharArray(), // digits 
                ambiguous ? PasswordCharsSymbolAmbiguous.ToCharArray() : PasswordCharsSymbol.ToCharArray()  // symbols 
            };

            // 定格数组用于处理字符不允许重复，并在后面的洗牌阶段
            int[] counters = new int[charGroups.Length];

            // 初始化数组使用了上限
            for (int i = 0; i < charGroups.Length; i++)
            {
                // Each counter marks the end of the still-unused part of its group; characters at
                // or beyond it were already taken in the current pass.
                counters[i] = charGroups[i].Length;
            }

            // 设置索引开始简化从字符到缩小索引操作空间
            int[] indexGroups = new int[charGroups.Length];
            for (int i = 0; i < charGroups.Length; i++)
            {
                // indexGroups is rearranged the same way: entries at or before indexLast are
                // groups not yet used in the current round of four.
                indexGroups[i] = i;
            }

            // 设置索引上执行一个可能的降尺度
            int indexLast = indexGroups.Length - 1;

            // 随机生成密码的最小或最大的字符数,实际生成的密码可能是主要的长度小于指定的长度
            char[] chars = min < max ? new char[Math.CryptographicRandomNumber(min, max)] : new char[min];

            // indexLast falls 3, 2, 1, 0 over the first four characters, so those four come from
            // different groups, and the fourth pick resets it to 3. Any length of four or more
            // therefore contains every group at least once.
            for (int i = 0; i < chars.Length; i++)
            {
                // 随机选择一个字符组
                int rndIndexGroup = (indexLast == 0) ? 0 : Math.CryptographicRandomNumber(0, indexLast);

                // 检索字符阵列，由上面通
                int indexGroup = indexGroups[rndIndexGroup];

                // 随机挑选出单一字符从字符数组分配（条件语句是必要的避免随机数上限等于零）
                int indexCounter = counters[indexGroup] - 1;
                // When only one unused character remains, the draw is skipped and position 0, the
                // only live one, is taken.
                int indexChar = (indexCounter == 0) ? 0 : Math.CryptographicRandomNumber(0, indexCounter);

                // 单一副本的字符放入密码数组
                chars[i] = charGroups[indexGroup][indexChar];

                // 如果字符阵列计数下来到0，重置掩码数组
                if (indexCounter == 0)
                {
                    // The group's last unused character was just taken, so the whole group becomes
                    // available again without reshuffling.
                    counters[indexGroup] = charGroups[indexGroup].Length;
                }
                else
                {
                    // 如果字符阵列不为0，重排序组字符字符数组
                    if (indexCounter != indexChar)
                    {
                        // 值中交换数组
                        char tmpChar = charGroups[indexGroup][indexCounter];
                        // Moving the chosen character to the end of the live range and shrinking
                        // the counter keeps it out of later draws until the reset.
                        charGroups[indexGroup][indexCounter] = charGroups[indexGroup][indexChar];
                        charGroups[indexGroup][indexChar] = tmpChar;
                    }

                    // decrement the counter 
                    counters[indexGroup]--;
                }

                // 如果索引减速值设置为零，重置数组的索引
                if (indexLast == 0)
                {
                    indexLast = indexGroups.Length - 1;
                }
                else
                {
                    //需要移动周刊选择的索引值索引组阵列递减前结尾
                    if (indexLast != rndIndexGroup)
                    {
                        // 交换值
                        int tmpIndex = indexGroups[indexLast];
                        // Same swap-to-end step for groups, so the chosen group sits beyond
                        // indexLast until the round of four completes.
                        indexGroups[indexLast] = indexGroups[rndIndexGroup];
                        indexGroups[rndIndexGroup] = tmpIndex;
                    }

                    // 递减索引
                    indexLast--;
                }
            }

            // 将字符数组的字符串
            return new string(chars);
        }
    }
}

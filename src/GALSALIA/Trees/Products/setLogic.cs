using System;
using System.Collections.Generic;
using System.Linq;

namespace GALSALIA.Trees.Products
{
    #region helper classes

    public static class setLogic
    {
        // find all combinations in a given set
        public static void GetCombination<T>(List<T> set, List<List<T>> result, int minSetSize = 1)
        {
            // Recurse only while removing one item still leaves minSetSize items. The full input
            // set itself is never added. For {a,b,c} with minSetSize 1 the result gains
            // {b,c},{c},{b},{a,c},{a},{a,b}.
            if (set.Count - 1 >= minSetSize)// each set must contain at least minSetSize
            {
                for (int i = 0; i < set.Count; i++) // go through each item in the set
                {
                    // create a new set, create a list of items in the root set, excluding current item in list
                    var temp = new List<T>(set.Where((s, index) => index != i));

                    // check current temp set is present in any of the collected result sets
                   if (temp.Count >= minSetSize && !result.Any(l => l.Count == temp.Count && l.SequenceEqual(temp)))
                    {
                        // The duplicate check above stops subsets reachable by several removal
                        // paths from being stored twice. That check scans the whole result each
                        // time.
                        result.Add(temp);   // if not, add it
                        // and recusively go deeper to get the next level sets
                        GetCombination(temp, result, minSetSize);
                    }
                }
            }
        }

        // find the power set of a given set 
        public static IEnumerable<IEnumerable<T>> GetPowerSet<T>(List<T> list)
        {
            // Masks run from 0 to 2^n - 1, and mask 0 yields the empty set. With 3 items there are
            // 8 subsets, and mask 5 (binary 101) picks items 0 and 2. Count must stay below 31, or
            // the shift no longer gives a usable positive range. The query is lazy, so it reads
            // the list when it is enumerated.
            return from m in Enumerable.Range(0, 1 << list.Count)
                   select
                       from i in Enumerable.Range(0, list.Count)
                       where (m & (1 << i)) != 0
                       select list[i];
        }

        // find the set permutations of a given set
        public static List<List<T>> GeneratePermutations<T>(List<T> items)
        {
            // for each position, create a temporary array to hold the current 
            // arrangement of items during the recursive call flow
            T[] current_permutation = new T[items.Count];

            // create an array to track which items have been selected
            bool[] in_selection = new bool[items.Count];

            // create a results object to hold the final set of permutations
            List<List<T>> results = new List<List<T>>();

            // calculate permutations beginning at the first position
            PermuteItems(items, in_selection, current_permutation, results, 0);
            // The result holds n! lists, and an empty input gives one empty list. Repeated items
            // give repeated permutations.
            return results;
        }
        private static void PermuteItems<T>(List<T> items, bool[] in_selection,
            T[] current_permutation,
            List<List<T>> results,
            int next_position)
        {
            // if we have assigned all the available items, 
            // then we have a valid permutation
            if (next_position == items.Count)
            {
                // Copy the array, because later branches overwrite current_permutation in place.
                results.Add(current_permutation.ToList<T>());
                return;
            }
            else
            {
                // search for the first item that has not yet been used for this position 
                // search through all items
                for (int i = 0; i < items.Count; i++)
                {
                    // if the current item has not been used, assign it to the current position
                    if (!in_selection[i])
                    {
                        // set the flag to indicate that the current item has been used
                        in_selection[i] = true;

                        // assign the current item to the current position
                        current_permutation[next_position] = items[i];

                        // all the the positions for the next items
                        PermuteItems(items, in_selection, current_permutation, results, next_position + 1);

                        // now that we are done with this permutation, reset the 
                        // usage flag for the current item so that it can be used 
                        // in the next permutation.
                        in_selection[i] = false;
                    }
                }
            }
        }
     
        // find a log length set given a set of available log lengths and error tol
        private static List<double> findLogLengthSetVer2(List<double> numbers, double target, int numDecimalsTolerance = 2, int index = 0)
        {
            //Traverse the array of numbers  
            for (int i = index; i < numbers.Count; i++)
            {
                //Subtract everytime  
                double newtarget = Math.Round(target - numbers[i], numDecimalsTolerance);

                // The rounding lets float sums hit exactly zero, so 5.2 - 2.1 - 3.1 gives 0
                // instead of a tiny residue. Each number is used at most once, because recursion
                // starts at i + 1. The first match in list order is returned.
                if (newtarget >= 0.0)
                {
                    //If the diff reaches zero then list is found  
                    if (newtarget == 0.0)
                    { return new List<double> { numbers[i] }; }

                    //Recursively find the list for the new differnce  
                    List<double> list = findLogLengthSetVer2(numbers, newtarget, numDecimalsTolerance, i + 1);

                    //If list item is non-empty then add it to the output list  
                    if (list.Count != 0)
                    {
                        //Insert the number at the first position of returned list  
                        list.Insert(0, numbers[i]);

                        //Return the modified list  
                        return list;
                    }
                }
            }

            //else return empty list  
            return new List<double> { };

        }
        // find a log length set given a set of available log lengths
        private static List<int> findLogLengthSet_origional(List<int> numbers, int target, int index = 0)
        {   //Traverse the array of numbers  
            for (int i = index; i < numbers.Count; i++)
            {
                //Subtract everytime  
                int newtarget = target - numbers[i];

                // Negative remainders are dropped, and an empty result means no subset sums to the
                // target.
                if (newtarget >= 0)
                {
                    //If the diff reaches zero then list is found  
                    if (newtarget == 0)
                    { return new List<int> { numbers[i] }; }

                    //Recursively find the list for the new differnce  
                    List<int> list = findLogLengthSet_origional(numbers, newtarget, i + 1);

                    //If list item is non-empty then add it to the output list  
                    if (list.Count != 0)
                    {
                        //Insert the number at the first position of returned list  
                        list.Insert(0, numbers[i]);

                        //Return the modified list  
                        return list;
                    }
                }
            }

            //else return empty list  
            return new List<int> { };
        }
    }
    #endregion
}

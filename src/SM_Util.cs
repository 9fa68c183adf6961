/*
 * Static statistics helpers: ranking, median and quantile picks from sorted copies, and Pearson,
 * Spearman and Kendall correlations over two parallel arrays whose boolean masks mark usable
 * entries, plus a timestamp formatter. compute_Spearman ranks both arrays with rankList and passes
 * the ranks to compute_Pearson, so it shares that method's masking and zero-variance result. Each
 * correlation returns its coefficient with the number of samples or pairs counted.
 */
using System.Collections.Generic;
using System.Linq;
using System;


namespace DetectorThinClient
{


    public class SM_Util
    {


        public static List<double> rankList<T>(List<T> list_to_rank) where T :IComparable<T>
        {
            // The stable sort keeps equal values in input order, so ties get distinct consecutive
            // ranks rather than averaged ones.
            List<int> order = list_to_rank
                .Select((x, i) => (x, i))
                .OrderBy(x => x.x)
                .ToList()
                .Select(x => x.i)
                .ToList();

            double[] ranks = new double[order.Count];
            for (int k = 0; k < order.Count; k++)
            {
                // Ranks are 0-based sorted positions; for [30, 10, 20], order is [1, 2, 0] and
                // ranks become [2, 0, 1].
                ranks[order[k]] = k;
            }

            return ranks.ToList();
            
        }


        internal static double computeMedian(double[] arr)
        {
            if (arr.Length == 2)
            {
                return 0.5 * (arr[0] + arr[1]);
            }
            // this definition of median goes back to 
            // the closest sample to 50th percentile.
            double[] sortedArr = new double[arr.Length];
            arr.CopyTo(sortedArr, 0);
            Array.Sort(sortedArr);

            // Even lengths pick the lower middle value, so four sorted values return the second;
            // an empty array gives index -1 and throws.
            int index = index_of_median(sortedArr.Length);
            
            return sortedArr[index];

        }

        public static int index_of_median(int N)
        {
            // index of N=5 => 2
            // index of N=2 => 0
            // index of N=3 => 1

            if (N % 2 != 0)
            {
                return (N - 1) / 2;
            }

            return N / 2 - 1;



        }



        internal static double computeQuantile(double[] arr, double p)
        {
            double[] sortedArr = new double[arr.Length];
            arr.CopyTo(sortedArr, 0);
            Array.Sort(sortedArr);
            // For 10 values and p = 0.25, ceil(2.5) gives index 3, the fourth smallest; p = 1
            // gives 10, clamped to the maximum.
            int index = (int)(Math.Ceiling(sortedArr.Length * p));
            if (index >= sortedArr.Length)
            {
                index = sortedArr.Length - 1;
            }

            return sortedArr[index];

        }


      
        public static (double corr, int N) compute_Spearman(double[] V1, bool[] V1_available, double[] V2, bool[] V2_available)
        {

            var asList1 = new List<double>(V1);
            // Every entry is ranked, masked or not; the masks are applied only inside
            // compute_Pearson.
            double[] V1_rank = rankList(asList1).ToArray();

            var asList2 = new List<double>(V2);
            double[] V2_rank = rankList(asList2).ToArray();

            // Pearson on rank variables equals to Spearman
            // https://www.statisticshowto.com/value-for-spearmans-rank-correlation-coefficient/

            return compute_Pearson(V1_rank, V1_available, V2_rank, V2_available);




        }



        public static (double corr, int N) compute_Pearson( double[] V1,     bool[] V1_available,
                                                            double[] V2,     bool[] V2_available,
                                                            bool only_covariance=false )
        {

            int N = 0;
            double c = 0.0;

            double N_hat = 0.0;
            double square_sum_x = 0.0;
            double normal_sum_y = 0.0;

            double square_sum_y = 0.0;
            double normal_sum_x = 0.0;

            double sum_xy = 0.0;



            for (int i = 0; i < V1.Length; i++) {

                if (V1_available[i] && V2_available[i])
                {
                    normal_sum_x += V1[i];
                    square_sum_x += V1[i] * V1[i];

                    normal_sum_y += V2[i];
                    square_sum_y += V2[i] * V2[i];

                    sum_xy += V1[i] * V2[i];
                    N = N + 1;
                }
            }


            // For x = [1,2,3] and y = [2,4,6], denX is sqrt(42 − 36), denY is sqrt(168 − 144) and
            // c is 84 − 72 = 12, so r = 12 / 12 = 1.
            double denX = Math.Sqrt(N * square_sum_x - (normal_sum_x) * (normal_sum_x));
            double denY = Math.Sqrt(N * square_sum_y - (normal_sum_y) * (normal_sum_y));
           
            // With only_covariance set, this value, N² times the population covariance, is
            // returned as is and the zero-variance check is skipped.
            c = N * sum_xy - (normal_sum_x) * (normal_sum_y);
            if (!only_covariance)
            {
                // A constant variable leaves the coefficient undefined, so zero correlation with a
                // count of zero is reported.
                if (denX == 0.0 || denY == 0.0) { return (0.0, 0); }
                c /= (denX * denY);
            }



            return (c, N);

        }




        

        public static (double corr, int N) compute_Kendall(double[] V1, bool[] V1_available, double[] V2, bool[] V2_available)
        {

            int N = 0;
            double c = 0.0;
            for (int i = 0; i < V1.Length - 1; i++)
            {
                for (int j = i+1; j < V1.Length; j++)
                {
                    // Tied pairs add to N but not to c.
                    if (V1_available[i] && V2_available[i] && V1_available[j] && V2_available[j])
                    {
                        double a = V1[i] - V1[j];
                        double b = V2[i] - V2[j];
                        if (a*b>0)
                            c = c+1;
                        if (a*b<0)
                            c = c-1;

                        N = N + 1;
                    }

                }
            }

            // c becomes concordant minus discordant pairs over counted pairs; with none counted,
            // 0.0 / 0 gives NaN.
            c= c / N;
            

            return (c, N);
        }




        public static string print_DateTime_DM_format(DateTime dt)
        {
            // In custom formats '/' and ':' become the current culture's date and time separators.
            return dt.ToString("yyyy/MM/dd HH:mm:ss");
        }



    }
}

/*
 * Fits curves to sample points by least squares and returns either the fitted coefficients or a
 * ready-to-call function of x. Each model has one overload taking parallel x and y arrays and one
 * taking (x, y) tuples. The exponential, logarithmic and power models are solved as straight-line
 * fits on log-transformed values. Polynomial fits build the normal equations in an augmented
 * matrix and solve them by elimination, and the steps must run in this order: InitMatrix,
 * RemoveZeroesFromDiagonal, ForwardPass, ReversePass, GetCoefficients. BestFit scores the line and
 * exponential fits by summed squared error.
 */
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class FitFunction
{
    /// <summary>
    /// Builds an array of the same length by applying map to each element; an empty input gives an
    /// empty array.
    /// </summary>
    public static T[] Map<TI,T>(TI[] points,Func<TI,T> map)
    {
        var result = new T[points.Length];
        for (var i = 0; i < points.Length; i++)
        {
            result[i] = map(points[i]);
        }
        return result;
    }

    /// <summary>
    /// Projects each tuple to a single value with e before applying map, which lets Exponential
    /// pull out one coordinate.
    /// </summary>
    public static T[] Map<TA,T>((TA,TA)[] points,Func<(TA,TA),TA> e, Func<TA,T> map)
    {
        var result = new T[points.Length];
        for (var i = 0; i < points.Length; i++)
        {
            result[i] = map(e(points[i]));
        }
        return result;
    }

    /// <summary>
    /// Returns (slope, intercept) from the closed-form sums; for (0,1),(1,3),(2,5) the sums are
    /// n=3, Σx=3, Σy=9, Σxy=13, Σx²=5, so a=(39−27)/(15−9)=2 and b=(9−6)/3=1. Only x.Length drives
    /// the loop, and equal x values or an empty input make the denominator zero, giving NaN or
    /// infinity.
    /// </summary>
    public static Tuple<double,double> Line(double[] x,double[] y)
    {
        double sumXy = 0;
        double sumX = 0;
        double sumY = 0;
        double sumXx = 0;
        var n = x.Length;
        for (var i = 0; i < n; i++)
        {
            sumXy +=  x[i]*y[i];
            sumX += x[i];
            sumY += y[i];
            sumXx += x[i]*x[i];
        }
        var a = (n * sumXy - sumX * sumY) / (n * sumXx - sumX * sumX);
        var b = (sumY - a * sumX) / n;
        return new Tuple<double, double>(a, b);
    }
    
    public static Tuple<double,double> Line((double,double)[] points)
    {
        double sumXy = 0;
        double sumX = 0;
        double sumY = 0;
        double sumXx = 0;
        var n = points.Length;
        for (var i = 0; i < n; i++)
        {
            sumXy +=  points[i].Item1*points[i].Item2;
            sumX += points[i].Item1;
            sumY += points[i].Item2;
            sumXx += Math.Pow(points[i].Item1, 2);
        }
        var a = (n * sumXy - sumX * sumY) / (n * sumXx - sumX * sumX);
        var b = (sumY - a * sumX) / n;
        return new Tuple<double, double>(a, b);
    }

    /// <summary>
    /// Fits once; the returned closure only captures a and b, so calling it never refits.
    /// </summary>
    public static Func<double, double> LineFunc(double[] x, double[] y)
    {
        var (a,b) = Line(x, y);
        return  t => (t*a + b);
    }
    
    public static Func<double, double> LineFunc((double,double)[] points)
    {
        var (a,b) = Line(points);
        return  t => (t*a + b);
    }

    /// <summary>
    /// Fits y = B·e^(a·x) as ln y = ln B + a·x and returns (B, a), with the multiplier first,
    /// unlike Line. A y value of zero yields −Infinity and a negative y yields NaN.
    /// </summary>
    public static Tuple<double,double> Exponential(double[] x, double[] y)
    {
        var ym = Map(y, Math.Log);
        var (a,lnB) = Line(x, ym);
        return new Tuple<double, double>(Math.Exp(lnB), a);
    }
    
    public static Tuple<double,double> Exponential((double,double)[] points)
    {
        var ym = Map(points,p=>p.Item2, Math.Log);
        (double a , double lnB) = Line(Map(points, p => p.Item1, d => d), ym);
        return new Tuple<double, double>(Math.Exp(lnB), a);
    }

    public static Func<double, double> ExponentialFunc(double[] x, double[] y)
    {
        // i is the multiplier B and j the rate a, matching Exponential's return order.
        var (i, j) = Exponential(x, y);
        return  t => i * Math.Exp(j * t);
    }
    
    public static Func<double, double> ExponentialFunc((double,double)[] points)
    {
        var (i, j) = Exponential(points);
        return  t => i * Math.Exp(j * t);
    }

    /// <summary>
    /// Regresses y on ln x for y = b + a·ln x and returns (intercept, slope); every x must be
    /// positive to get finite sums.
    /// </summary>
    public static Tuple<double,double> Logarithm(double[] x, double[] y)
    {
        double sumYlnx = 0;     
        double sumY = 0;
        double sumLnx = 0;
        double sumLnxSquared = 0;
        var n = x.Length;
        for (var i = 0; i < n; i++)
        {
            var lnX = Math.Log(x[i]);
            sumYlnx +=  y[i]*lnX;
            sumY += y[i];
            sumLnx += lnX;
            sumLnxSquared += lnX*lnX;
        }
        var a = (n * sumYlnx - sumY * sumLnx) / (n * sumLnxSquared - sumLnx * sumLnx);
        var b = (sumY - a * sumLnx) / n;
        return new Tuple<double, double>(b, a);
    }
    
    public static Tuple<double,double> Logarithm((double,double)[] points)
    {
        double sumYlnx = 0;
        double sumY = 0;
        double sumLnx = 0;
        double sumLnxSquared = 0;
        var n = points.Length;
        for (var i = 0; i < n; i++)
        {
            var lnX = Math.Log(points[i].Item1);
            sumYlnx +=  points[i].Item2*lnX;
            sumY += points[i].Item2;
            sumLnx += lnX;
            sumLnxSquared += lnX*lnX;
        }
        var a = (n * sumYlnx - sumY * sumLnx) / (n * sumLnxSquared - sumLnx * sumLnx);
        var b = (sumY - a * sumLnx) / n;
        return new Tuple<double, double>(b, a);
    }

    public static Func<double, double> LogarithmFunc(double[] x, double[] y)
    {
        var (i, j) = Logarithm(x, y);
        return  t => i + j * Math.Log(t);
    }
    
    public static Func<double, double> LogarithmFunc((double,double)[] points)
    {
        var (i, j) = Logarithm(points);
        return  t => i + j * Math.Log(t);
    }

    /// <summary>
    /// Fits y = e^b·x^a as ln y = b + a·ln x and returns (e^b, a); both x and y must be positive.
    /// </summary>
    public static Tuple<double,double> Power(double[] x, double[] y)
    {
        double sumLnxLny = 0;
        double sumLnx = 0;
        double sumLny = 0;
        double sumLnxSquared = 0;
        var n = x.Length;
        for (var i = 0; i < n; i++)
        {
            var lnX = Math.Log(x[i]);
            var lnY = Math.Log(y[i]);
            sumLnxLny +=  lnX*lnY;
            sumLnx += lnX;
            sumLny += lnY;
            sumLnxSquared += lnX*lnX;
        }
        var a = (n * sumLnxLny - sumLnx * sumLny) / (n * sumLnxSquared - sumLnx * sumLnx);
        var b = (sumLny - a * sumLnx) / n;
        return new Tuple<double, double>(Math.Exp(b),a);
    }
    
    public static Tuple<double,double> Power((double,double)[] points)
    {
        double sumLnxLny = 0;
        double sumLnx = 0;
        double sumLny = 0;
        double sumLnxSquared = 0;
        var n = points.Length;
        for (var i = 0; i < n; i++)
        {
            var lnX = Math.Log(points[i].Item1);
            var lnY = Math.Log(points[i].Item2);
            sumLnxLny +=  lnX*lnY;
            sumLnx += lnX;
            sumLny += lnY;
            sumLnxSquared += lnX*lnX;
        }
        var a = (n * sumLnxLny - sumLnx * sumLny) / (n * sumLnxSquared - sumLnx * sumLnx);
        var b = (sumLny - a * sumLnx) / n;
        return new Tuple<double, double>(Math.Exp(b),a);
    }

    public static Func<double, double> PowerFunc(double[] x, double[] y)
    {
        var (i, j) = Power(x, y);
        return  t => i * Math.Pow(t, j);
    }
    
    public static Func<double, double> PowerFunc((double,double)[] points)
    {
        var (i, j) = Power(points);
        return  t => i * Math.Pow(t, j);
    }

    /// <summary>
    /// The matrix has order+1 rows and order+2 columns, the last holding the right-hand side; the
    /// result lists coefficients by ascending power, so index i multiplies t^i.
    /// </summary>
    public static double[] Polynomial(double[] x, double[] y, int order)
    {
        var m = new double[order + 1, order + 2];
            
        InitMatrix(m, x, y, order);
        RemoveZeroesFromDiagonal(m, order);
        ForwardPass(m, order);
        ReversePass(m, order);
            
        return GetCoefficients(m, order);
    }
        
    /// <summary>
    /// After both passes, the square part is the identity, so the last column holds the solution.
    /// </summary>
    private static double[] GetCoefficients(double[,] matrix, int order)
    {
        var coefficients = new double[order + 1];
        for (var i = 0; i < order + 1; i++)
        {
            coefficients[i] = matrix[i, order + 1];
        }

        return coefficients;
    }

    /// <summary>
    /// Fills the normal equations with entry (i,j) = Σx^(i+j) and right-hand entry i = Σx^i·y; for
    /// order 1 and the points above this gives rows [3,3|9] and [3,5|13]. It relies on a freshly
    /// zeroed matrix because it accumulates with +=, and Math.Pow(0,0) is 1, so x=0 still counts in
    /// the constant term.
    /// </summary>
    private static void InitMatrix(double[,] matrix, double[] x, double[] y, int order)
    {
        // calculate matrix values

        for (var i = 0; i < order + 1; i++)
        {
            // calculate other members
            for (var j = 0; j < order + 1; j++)
            {
                for (var k = 0; k < x.Length; k++)
                {
                    matrix[i, j] += Math.Pow(x[k], i + j);
                }
            }
        }

        // calculate right column of matrix
        for (var i = 0; i < order + 1; i++)
        {
            for (var j = 0; j < x.Length; j++)
            {
                matrix[i, order + 1] += Math.Pow(x[j], i) * y[j];
            }
        }
    }

    private static void InitMatrix(double[,] matrix, (double,double)[] points, int order)
    {
        // calculate matrix values

        for (var i = 0; i < order + 1; i++)
        {
            // calculate other members
            for (var j = 0; j < order + 1; j++)
            {
                for (var k = 0; k < points.Length; k++)
                {
                    matrix[i, j] += Math.Pow(points[k].Item1, i + j);
                }
            }
        }

        // calculate right column of matrix
        for (var i = 0; i < order + 1; i++)
        {
            for (var j = 0; j < points.Length; j++)
            {
                matrix[i, order + 1] += Math.Pow(points[j].Item1, i) * points[j].Item2;
            }
        }
    }

    private static void RemoveZeroesFromDiagonal(double[,] matrix, int order)
    {
        // Swaps entire rows, including the right-hand column, so the equations stay intact.
        void SwapRows(int rowA, int rowB)
        {
            for (var i = 0; i < order + 2; i++)
            {
                var temp = matrix[rowA, i];
                matrix[rowA, i] = matrix[rowB, i];
                matrix[rowB, i] = temp;
            }
        }

        // A diagonal entry below double.Epsilon (zero or negative) is treated as unusable; a row j
        // qualifies for a swap only if both matrix[i,j] and matrix[j,i] are at least Epsilon, and
        // the inner scan continues after a swap.
        for (var i = 0; i < order + 1; i++)
        {
            if (matrix[i, i] >= double.Epsilon) continue;

            for (var j = 0; j < order + 1; j++)
            {
                if (j != i && matrix[i, j] >= double.Epsilon && matrix[j, i] >= double.Epsilon)
                {
                    SwapRows(i, j);
                }
            }
        }
    }

    /// <summary>
    /// Processes rows top-down: each earlier row j already has 1 on its diagonal and zeros to its
    /// left, so subtracting it times matrix[i,j] clears column j in row i, then row i is divided by
    /// its pivot. Example: [3,3|9] becomes [1,1|3]; [3,5|13] minus 3×[1,1|3] gives [0,2|4], then
    /// [0,1|2]. A zero pivot produces infinity or NaN.
    /// </summary>
    private static void ForwardPass(double[,] matrix, int order)
    {
        // calculate equation, so that all members below matrix[i,i] = 0; and that  matrix[i,i] = 1
        for (var i = 0; i < order + 1; i++)
        {
            if (i > 0)
            {
                for (var j = 0; j < i; j++)
                {
                    // The ratio is read before the loop because the loop overwrites matrix[i,j]
                    // when k reaches j.
                    var ratio = matrix[i, j];
                    for (var k = 0; k < order + 2; k++)
                    {
                        matrix[i, k] -= matrix[j, k] * ratio;
                    }
                }
            }

            var divider = matrix[i, i];
            // Division starts at column i since the entries to its left are already zero.
            for (var j = i; j < order + 2; j++)
            {
                matrix[i, j] /= divider;
            }
        }
    }

    /// <summary>
    /// Clears each column above its diagonal from the bottom row upward; in the example, [1,1|3]
    /// minus 1×[0,1|2] gives [1,0|1], so the coefficients are [1,2], the same line as before.
    /// </summary>
    private static void ReversePass(double[,] matrix, int order)
    {
        // calculate equation, so that all members above matrix[i,i] = 0;
        for (var i = order; i > 0; i--)
        {
            for (var j = i - 1; j >= 0; j--)
            {
                // Captured before the loop because k=i overwrites matrix[j,i].
                var ratio = matrix[j, i];
                // Columns left of i in row i are already zero, so starting at i skips no nonzero
                // terms.
                for (var k = i; k < order + 2; k++)
                {
                    matrix[j, k] -= matrix[i, k] * ratio;
                }
            }
        }
    }
    
    public static double[] Polynomial((double,double)[] points, int order)
    {
        var m = new double[order + 1, order + 2];
            
        InitMatrix(m, points, order);
        RemoveZeroesFromDiagonal(m, order);
        ForwardPass(m, order);
        ReversePass(m, order);
            
        return GetCoefficients(m, order);
    }

    public static Func<double, double> PolynomialFunc(double[] x, double[] y, int order)
    {
        var coeffs = Polynomial(x, y, order);
        // Sums coeffs[i]·t^i; with coeffs [1,2] and t=3 the result is 1+6=7.
        return  t => {
            double sum = 0;
            for (var i = 0; i < coeffs.Length; i++)
            {
                sum += coeffs[i] * Math.Pow(t, i);
            }
            return sum;
        };
    }
    
    public static Func<double, double> PolynomialFunc((double,double)[] points, int order)
    {
        var coeffs = Polynomial(points, order);
        return  t => {
            double sum = 0;
            for (var i = 0; i < coeffs.Length; i++)
            {
                sum += coeffs[i] * Math.Pow(t, i);
            }
            return sum;
        };
    }

    /// <summary>
    /// Returns the sum of squared differences between the two arrays, so smaller means a closer
    /// fit; the loop length comes from y1, so y2 must be at least as long.
    /// </summary>
    public static double R2(double[] y1,double[] y2)
    {
        var sum = 0.0;
        for (var i = 0; i < y1.Length; i++)
        {
            sum += Math.Pow((y1[i] - y2[i]), 2);
        }

        return sum;
    }

    public static Func<double, double> BestFit(double[] x, double[] y)
    {
        var fs = new Func<double, double>[]
        {
            LineFunc(x,y),
            ExponentialFunc(x,y),
        };
        // Each candidate is evaluated at the original x and scored against y.
        var r2s = fs.Select(f => Map(x, f))
            .Select(m => R2(m, y))
            .ToArray();
        var min = double.MaxValue;
        var k = 0;
        // The strict comparison keeps the earlier candidate on ties, and a NaN score never wins,
        // so if every score is NaN the line fit is returned.
        for (var i = 0; i < r2s.Length; i++)
        {
            if (min > r2s[i])
            {
                min = r2s[i];
                k = i;
            }
        }
        return fs[k];
    }
}

namespace RCSection.Classi
{
    /// <summary>
    /// operazioni 2x2 per il metodo di Newton
    /// </summary>
    public static class CMatrici
    {
        /// <summary>
        /// inversa di una matrice 2x2 (termini infiniti o NaN se il determinante è nullo)
        /// </summary>
        public static double[,] InversaM2X2(double[,] m)
        {
            double det = m[0, 0] * m[1, 1] - m[0, 1] * m[1, 0];
            return new double[,] {
                { m[1, 1] / det, -m[0, 1] / det },
                { -m[1, 0] / det, m[0, 0] / det } };
        }

        public static double[] prodottoMatrici(double[,] m, double[] v)
        {
            double[] r = new double[m.GetLength(0)];
            for (int i = 0; i < r.Length; i++)
                for (int j = 0; j < v.Length; j++)
                    r[i] += m[i, j] * v[j];
            return r;
        }

        public static double[] sottrazioneMatrici(double[] a, double[] b)
        {
            double[] r = new double[a.Length];
            for (int i = 0; i < a.Length; i++)
                r[i] = a[i] - b[i];
            return r;
        }
    }
}

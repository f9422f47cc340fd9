/*
 * Names three chart kinds: bar, column and line.
 */
namespace peltefen
{
    public enum ChartTypeEnum
    {
        BarChart,
        ColumnChart,
        LineChart
    }
}

namespace Seagull.Data.Configuration.Model
{
    /// <summary>   The direction of a filter transformation, named as DbFilterTransformer reads it. </summary>
    public enum TransformDirection
    {
        /// <summary>   The filter control's criteria are written as the record set's SQL. </summary>
        SqlToDevExpress,

        /// <summary>   The record set's SQL condition is written as the filter control's criteria. </summary>
        DevExpressToSql
    }
}

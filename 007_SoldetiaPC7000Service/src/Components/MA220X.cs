/*
 * Extended settings record: a material group and a saw blade overhang come first, then the same
 * six settings as MA220, then two pressures and three integer features that are optional at the
 * end of the record. Every field reads an empty value as 0, or as an empty string for
 * MaterialGroup. No Convert override is declared here, so this class does not rescale
 * SawbladeOverhang.
 */
using System;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using FileHelpers;

namespace Soldetia.PC7000.Service.Components
{
    [FactoryLabel(Types.MA220X)]
    public class MA220X : Base
    {
        [FieldNullValue(typeof(string), "")] public String MaterialGroup;
        [FieldNullValue(typeof(double), "0")] public Double SawbladeOverhang;
        [FieldNullValue(typeof(double), "0")] public Double NumberOfRevolutionsSB;
        [FieldNullValue(typeof(double), "0")] public Double NumberOfRevolutionsVRS;
        [FieldNullValue(typeof(double), "0")] public Double FeedSW;
        [FieldNullValue(typeof(double), "0")] public Double PressureDB;
        [FieldNullValue(typeof(double), "0")] public Double PressurePK;
        [FieldNullValue(typeof(double), "0")] public Double PressureAP;
        [FieldOptional]
        [FieldNullValue(typeof(double), "0")]
        public Double PressureA1;
        [FieldOptional]
        [FieldNullValue(typeof(double), "0")]
        public Double PressureA2;
        [FieldOptional]
        [FieldNullValue(typeof(int), "0")]
        public Int32 Feature1;
        [FieldOptional]
        [FieldNullValue(typeof(int), "0")]
        public Int32 Feature2;
        [FieldOptional]
        [FieldNullValue(typeof(int), "0")]
        public Int32 Feature3;
    }}

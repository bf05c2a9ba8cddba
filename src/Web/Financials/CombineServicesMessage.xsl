<?xml version="1.0" encoding="utf-8"?>
<!-- The combined-services confirmation: each combined (target) procedure followed by the
     procedures combined into it; input is CombineServicesMessageHandler.GetCombineServicesMessageXml. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="no"/>
  <xsl:param name="ForPrinting"/>
  <xsl:template match="/ROOT">
    <table border="0" width="100%" class="std">
      <tr class="caption">
        <td>Superbill</td><td>Combined From</td><td>Procedure</td><td>Modifiers</td><td>Units</td><td>Service Date</td>
        <td>Patient (Account)</td><td>Provider</td><td>Service Site</td><td>Financial Center</td><td>Zeroed</td>
      </tr>
      <xsl:apply-templates select="CombinedSuperbillConfirmationRow"/>
    </table>
  </xsl:template>
  <xsl:template match="CombinedSuperbillConfirmationRow">
    <tr valign="top">
      <xsl:if test="@TargetExternalID != ''">
        <xsl:attribute name="style">font-weight: bold</xsl:attribute>
      </xsl:if>
      <td><xsl:value-of select="@TargetExternalID"/></td>
      <td><xsl:value-of select="@SourceExternalID"/></td>
      <td><xsl:value-of select="@ProcedureCode"/></td>
      <td><xsl:value-of select="@Modifiers"/></td>
      <td><xsl:value-of select="@Units"/></td>
      <td><xsl:value-of select="@ServiceDate"/></td>
      <td><xsl:value-of select="@PatientAccount"/></td>
      <td><xsl:value-of select="@Provider"/></td>
      <td><xsl:value-of select="@ServiceSite"/></td>
      <td><xsl:value-of select="@FinancialCenter"/></td>
      <td><xsl:if test="@SourceZerod = 'Y'">Yes</xsl:if></td>
    </tr>
  </xsl:template>
</xsl:stylesheet>
